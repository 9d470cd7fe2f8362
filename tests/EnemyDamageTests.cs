using UnityEngine;
using Xunit;

public class EnemyDamageTests : SceneTest
{
	[Fact]
	public void SendDamageUpPassesTheHitToTheReceiverAbove()
	{
		Logic();
		GameObject tank = Make("Tank", "Enemy");
		DamageReceiver_Simple receiver = tank.AddComponent<DamageReceiver_Simple>();
		GameObject turret = Child(tank, "TankTurret");
		turret.AddComponent<SendDamageUp>();
		Host.Frame();

		turret.SendMessage("ApplyDamage", 30f);

		Assert.Equal(70, receiver.hitPoints);
	}
}
