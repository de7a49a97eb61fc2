/*
 * A brief explosion that plays its sound and lasts 0.3 seconds. While it is alive it kills any
 * player it touches and sets off missiles named Event1Miss, so explosions can chain.
 */
using UnityEngine;

public class cs_Event1MissileExplosion : MonoBehaviour {

    public GameObject nuke;


    // Use this for initialization
    void Start() {
        mainCamera = GameObject.FindWithTag("MainCamera").transform;
        // The 0.3 second lifetime is the whole window in which the trigger can catch anything.
        Destroy(gameObject, .3f);
        cs_Singleton<cs_AudioManager>.Instance.Play(explosionSFX, cs_AudioManager.SFXVol * 0.1f);
    }

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.tag == "Player")
        {
                    //So that the player can step into Nuke
                    Vector3 tmpPlayerPos = colliderVar.gameObject.transform.position;
                    tmpPlayerPos.y -= 0.5f;
                    Instantiate(nuke, tmpPlayerPos, Quaternion.identity);
                    mainCamera.GetComponent<cs_CameraShake>().screenShake();

                    colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;          
            
        }
        // Matches the name the turret gives each missile it spawns. That Detonate spawns a further
        // explosion.
        if(colliderVar.name == "Event1Miss")
        {
            colliderVar.gameObject.GetComponent<cs_Event1Missile>().Detonate();
        }
    }

    public Transform mainCamera;
    public AudioClip explosionSFX;
}
