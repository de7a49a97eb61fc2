/*
 * Runs an explosive barrel that blows up when a Missile-tagged object hits it and respawns after
 * barrelERespawnTimer seconds. disableBarrel hides the sprite, turns off the polygon and Cube
 * colliders, and enables the CollisionRadius child's box collider for half a second. enableBarrel
 * reverses the hiding and hides the fragments again. The respawn coroutine plays the spawn clip
 * once, re-enables the barrel and shows the prefb_BarrelSpawn child for 3 seconds. The children
 * EBarrelFrags, Cube, CollisionRadius and prefb_BarrelSpawn must exist, because each FindChild
 * result is used directly.
 */
using UnityEngine;
using System.Collections;

public class cs_ExposiveBarrel : MonoBehaviour {
    public float barrelERespawnTimer = 15f;
    public AudioClip explosionSfx;
    public GameObject barrelFragments, goMissileExplosion, goNukeExplosion;
    public bool barreltmpDisable = false;
    private bool barrelSpawnOnce = true;
    public AudioClip spawnSFX;

    void Update()
    {
        // A new respawn coroutine starts on every frame the flag is set. The first one to finish
        // calls enableBarrel, which clears the flag and stops further starts, and barrelSpawnOnce
        // lets only one of them play the clip.
        if (barreltmpDisable == true)
            StartCoroutine("respawnEBarrel");
    }
    
    void OnCollisionEnter2D(Collision2D collisionVar)
    {
        if (collisionVar.gameObject.tag == "Missile")
        {
		    Destroy(collisionVar.gameObject);
            disableBarrel();
            // The magnitude is set before the shake so that this shake uses 0.5.
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().magnitude = 0.5f;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
            cs_Singleton<cs_AudioManager>.Instance.Play(explosionSfx, cs_AudioManager.SFXVol);
			gameObject.transform.FindChild("EBarrelFrags").gameObject.SetActive(true);
            Instantiate(goMissileExplosion, transform.position, transform.rotation);
            Instantiate(goNukeExplosion, transform.position, Quaternion.identity);
        }
    }

    public void disableBarrel()
    {
        barreltmpDisable = true;
        // Rearming this lets the next respawn play its clip.
        barrelSpawnOnce = true;
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
        gameObject.GetComponentInChildren<PolygonCollider2D>().enabled = false;
        gameObject.transform.FindChild("Cube").GetComponent<BoxCollider>().enabled = false;
        StartCoroutine("collisionRadius");
    }

    public void enableBarrel()
    {
        barreltmpDisable = false;
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
        gameObject.GetComponentInChildren<PolygonCollider2D>().enabled = true;
        gameObject.transform.FindChild("Cube").GetComponent<BoxCollider>().enabled = true;
		gameObject.transform.FindChild("EBarrelFrags").gameObject.SetActive(false);
    }

    IEnumerator collisionRadius()
    {
        // A brief delay comes before the radius collider is enabled.
        yield return new WaitForSeconds(0.01f);
        gameObject.transform.FindChild("CollisionRadius").GetComponent<BoxCollider2D>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        gameObject.transform.FindChild("CollisionRadius").GetComponent<BoxCollider2D>().enabled = false;
    }

    IEnumerator respawnEBarrel()
    {
        yield return new WaitForSeconds(barrelERespawnTimer);
        if (barrelSpawnOnce == true)
        {
            cs_Singleton<cs_AudioManager>.Instance.Play(spawnSFX, cs_AudioManager.SFXVol);
            barrelSpawnOnce = false;
        }

        gameObject.transform.FindChild("prefb_BarrelSpawn").gameObject.SetActive(true);
        enableBarrel();
        yield return new WaitForSeconds(3f);
        gameObject.transform.FindChild("prefb_BarrelSpawn").gameObject.SetActive(false);
        StopCoroutine("respawnEBarrel");
    }
}
