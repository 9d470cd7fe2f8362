/*
 * Fires missiles from a clip through AltFire and refills the clip after a delay once it is empty.
 * Clip size and reload time come from the Upgrades object, read in Awake and again by
 * UpdateUpgrades. AltFire is a coroutine. A shot spawns the projectile at this transform with
 * forward velocity and ignores collisions with the root's collider. The empty-clip branch waits
 * reloadTime minus reloadUpgrade before refilling. The missile count is written to a SpriteText
 * each time it changes.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerMissileLauncher : MonoBehaviour
{
    public Rigidbody projectile;
    public float initialSpeed = 20;
    public float fireRate = 0.5f;
    public int reloadTime = 2;
    public int ammoCount = 2;
    public int clipCapacity = 2;
    public float clipUpgrade;
    public float reloadUpgrade;
    /// <summary>
    /// Starting at -10 lets the fire-rate check pass on the first shot, even at time zero.
    /// </summary>
    private float lastShot = -10;
    public GameObject upgrades;
    public GameObject reloadBar;
    public GameObject missileText;
    /// <summary>
    /// Guards the reload branch so AltFire calls during the wait don't start a second reload.
    /// </summary>
    public bool isReloading = false;
    public AudioClip clip;
    public float clipPitch = 1;

    public virtual void Awake()
    {
        if (upgrades == null)
            upgrades = GameObject.Find("Upgrades");
        clipUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileClipCapacity"));
        reloadUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileReloadRate"));
        if (missileText == null)
            missileText = GameObject.Find("MissilesText");
        if (reloadBar == null)
            reloadBar = GameObject.Find("ReloadBar");
        RuntimeServices.SetProperty(missileText.GetComponent(typeof(SpriteText)), "Text", "x " + ammoCount);
    }

    public virtual void UpdateUpgrades()
    {
        clipUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileClipCapacity"));
        reloadUpgrade = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty((upgrades.GetComponent(typeof(Upgrades))), "playerMissileReloadRate"));
    }

    public virtual System.Collections.IEnumerator AltFire()
    {
        // A shot needs more than fireRate seconds since lastShot and ammo left; with fireRate 0.5
        // and a last shot at 10.0, calls up to 10.5 do nothing.
        if (!(Time.time <= fireRate + lastShot) && ammoCount > 0)
        {
            if (clip)
                PlayAudioClip(clip, transform.position, 0.3f);
            // Caps ammo at the upgraded capacity before decrementing; capacity 2 plus upgrade 1
            // caps it at 3.
            ammoCount = (int)Mathf.Clamp(ammoCount, 0, clipCapacity + clipUpgrade);
            ammoCount -= 1;
            RuntimeServices.SetProperty(missileText.GetComponent(typeof(SpriteText)), "Text", "x " + ammoCount);
            Rigidbody instantiatedProjectile = (Rigidbody)Object.Instantiate(projectile, transform.position, transform.rotation);
            instantiatedProjectile.velocity = transform.TransformDirection(new Vector3(0, 0, initialSpeed));
            Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(instantiatedProjectile.collider, typeof(Collider)), (Collider) RuntimeServices.Coerce(transform.root.collider, typeof(Collider)));
            lastShot = Time.time;
        }
        else if (ammoCount == 0 && !isReloading)
        {
            isReloading = true;
            reloadBar.SendMessage("Reload", SendMessageOptions.DontRequireReceiver);
            // Example: reloadTime 2 with reloadUpgrade 0.5 waits 1.5 seconds.
            yield return new WaitForSeconds(reloadTime - reloadUpgrade);
            // Resetting lastShot makes the fire-rate delay also apply right after a reload.
            lastShot = Time.time;
            // The int cast truncates fractional upgrades, so 2 + 1.5 gives 3 missiles.
            ammoCount = (int)(clipCapacity + clipUpgrade);
            RuntimeServices.SetProperty(missileText.GetComponent(typeof(SpriteText)), "Text", "x " + ammoCount);
            isReloading = false;
        }
    }

    public virtual AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
        source.clip = clip;
        source.volume = volume;
        source.minDistance = 55;
        source.pitch = clipPitch;
        source.Play();
        // Divides by pitch because a higher pitch plays the clip faster; a 1 s clip at pitch 2 is
        // destroyed after 0.5 s.
        Object.Destroy(go, clip.length / clipPitch);
        return source;
    }

    public virtual void Main()
    {
    }
}
