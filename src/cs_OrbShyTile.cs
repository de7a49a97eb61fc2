/*
 * Opens this tile by setting the Animator's Open flag and turning off its box collider. It opens
 * while the LightOrb-tagged object is within 3 units or the player within 1.3 units. This happens
 * only after cs_Gamecontroller reports the intro ended and no dialogue is active; otherwise the
 * tile stays closed and solid. A collision with an object named MinesExplosion destroys the tile.
 */
using UnityEngine;

public class cs_OrbShyTile : MonoBehaviour {
    float fadeValue;
    float fadeSpeed = 12.0f;
    GameObject lightOrb, player;
    float detectDistance, playerDetectDistance;
    public Animator anim;

 

    void Start()
    {
        lightOrb = GameObject.FindWithTag("LightOrb");
        player = GameObject.FindWithTag("Player");
        fadeValue = 0.0f;
        detectDistance = 3.0f;
        playerDetectDistance = 1.3f;
    }

    void Update()
    {
        // Both tagged objects must have been found in Start, since each is dereferenced every
        // frame.
        if (GetDistance(lightOrb.transform) < detectDistance || GetDistance(player.transform) < playerDetectDistance)
        {
            if (cs_Gamecontroller.introEnded == true && cs_Gamecontroller.dialogue == false)
            {
                anim.SetBool("Open", true);
                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
            else
            {
                anim.SetBool("Open", false);
                transform.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            anim.SetBool("Open", false);
            transform.GetComponent<BoxCollider2D>().enabled = true;
        }

    }

    public float GetDistance(Transform Target)
    {
        // Distance is measured in all three axes, so a z difference also counts.
        return (Target.position - transform.position).magnitude;
    }
    void OnCollisionEnter2D(Collision2D collisionVar)
    {
        if (collisionVar.gameObject.name == "MinesExplosion")
            Destroy(gameObject);
    }
}
