/*
 * Takes the particle emitter's authored vertical random velocity and emission rate as base values,
 * then applies upgrade values from the Upgrades object: spread shrinks by upgradeSpread and
 * emission rises by upgradeFireRate. Awake captures the bases before calling UpdateUpgrades, so
 * later calls recompute from the same bases instead of stacking. Each particle collision
 * broadcasts damage plus upgradeDamage to the object it hits.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerCannonDamage_Particles : MonoBehaviour
{
    public int damage = 10;
    public float baseSpread = 6;
    public float baseFireRate = 7;
    public float upgradeDamage;
    public float upgradeSpread;
    public float upgradeFireRate;
    public GameObject upgrades;

    public virtual void Awake()
    {
        if (upgrades == null)
            upgrades = GameObject.Find("Upgrades");
        // Overwrites the inspector defaults with the emitter's own values, so the bases match the
        // emitter as authored.
        baseSpread = 
        		(System.Single) UnityRuntimeServices.GetProperty(
        			UnityRuntimeServices.GetProperty(
        				gameObject.GetComponent(typeof(ParticleEmitter)).gameObject.GetComponent(typeof(ParticleEmitter)), "rndVelocity")
        			, "y");
        baseFireRate = 
        		(System.Single) UnityRuntimeServices.GetProperty(
        				gameObject.GetComponent(typeof(ParticleEmitter)).gameObject.GetComponent(typeof(ParticleEmitter)),
        					"maxEmission");
        UpdateUpgrades();
    }

    public virtual void UpdateUpgrades()
    {
        upgradeDamage = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerCannonDamage"));
        upgradeSpread = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerCannonSpread"));
        upgradeFireRate = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerCannonFireRate"));

		// Example: base 6 with upgradeSpread 2 gives a y spread of 4.
		float spread = baseSpread - upgradeSpread;
		object emitter = this.gameObject.GetComponent(typeof(ParticleEmitter)).gameObject.GetComponent(typeof(ParticleEmitter));
		object rndVelocity = UnityRuntimeServices.GetProperty(emitter, "rndVelocity");
		RuntimeServices.SetProperty(rndVelocity, "y", spread);
		// rndVelocity is a Vector3 value type, so changing y on the fetched copy has no effect
		// until the copy is written back to the emitter here.
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(emitter, "rndVelocity", rndVelocity) });
		
        // Min and max emission are set equal to fix the rate; base 7 with upgrade 3 emits 10.
        RuntimeServices.SetProperty(this.gameObject.GetComponent(typeof(ParticleEmitter)), "minEmission", baseFireRate + upgradeFireRate);
        RuntimeServices.SetProperty(this.gameObject.GetComponent(typeof(ParticleEmitter)), "maxEmission", baseFireRate + upgradeFireRate);
    }

    public virtual void OnParticleCollision(GameObject col)
    {
        // DontRequireReceiver avoids an error when the hit object has no ApplyDamage handler.
        col.BroadcastMessage("ApplyDamage", damage+upgradeDamage, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
