/*
 * When the player enters the trigger, emits 100 gas particles and enables the box collider on
 * spr_pipe. Any other entering collider disables it again. Start replaces whatever collider was
 * assigned in the inspector.
 */
using UnityEngine;

public class cs_Vault : MonoBehaviour {

    public ParticleSystem sleepGasparticle;
    public BoxCollider2D gasCollider;

    void Start ()
    {
        gasCollider = GameObject.Find("spr_pipe").GetComponent<BoxCollider2D>();
    }

    void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player")
        {
            sleepGasparticle.Emit(100);
            gasCollider.enabled = true;
        }
        else
            gasCollider.enabled = false;
    }
}
