/*
 * Breaks this crate into a fragment prefab, either when the L key is held or when a Missile-tagged
 * object hits it. The missile path also removes the missile, shakes the main camera through its
 * cs_CameraShake component, plays the explosion clip through the audio manager singleton and
 * spawns an explosion prefab first. Both paths take the position before destroying the crate.
 */
using UnityEngine;

public class cs_CrateBreak : MonoBehaviour
{
    public AudioClip explosionSfx;
    public GameObject crateFragments, goMissileExplosion;
    Vector3 cratePos, crateFragPos;
    bool onOnce = false;
    
    void Start()
    {
        
    }

    void Update()
    {
        crateFragPos = this.transform.position;
        if (Input.GetKey(KeyCode.L) && onOnce == false)
        {
            onOnce = true;
            Destroy(this.gameObject);
            // Destroy only takes effect at the end of the frame, so spawning the fragments after
            // it still works.
            Instantiate(crateFragments, crateFragPos, Quaternion.identity);
        }
    }
    void OnCollisionEnter2D(Collision2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Missile")
        {
            Destroy(colliderVar.gameObject);
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
			cs_Singleton<cs_AudioManager>.Instance.Play(explosionSfx, cs_AudioManager.SFXVol);
            Instantiate(goMissileExplosion, transform.position, transform.rotation);
            crateFragPos = this.transform.position;
            Destroy(this.gameObject);
            Instantiate(crateFragments, crateFragPos, Quaternion.identity);
        }
    }
}
