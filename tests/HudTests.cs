using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
	[Fact]
	public void MoneyRisesByIncomeEachIntervalAndTheLabelShowsIt()
	{
		Logic_GUI logic = Logic();
		logic.gameObject.AddComponent<MoneyCounter>();
		logic.income = 5;
		logic.incomeInterval = 0.5f;

		Host.Frame();
		Assert.Equal(105, logic.money);
		Host.Run(0.5f);
		Assert.Equal(105, logic.money);
		Host.Frame();
		Assert.Equal(110, logic.money);
		Assert.Equal("$ 110", logic.GetComponent<SpriteText>().Text);
	}
}
