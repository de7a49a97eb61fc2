/*
 * Kills any player that enters this trigger and spawns the collision particles at that player's
 * position.
 */
using UnityEngine;

public class cs_KillPlayer : MonoBehaviour
{
    public ParticleSystem partCollision;

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player")
        {
            colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            Instantiate(partCollision, colliderVar.gameObject.transform.position, Quaternion.identity);
        }
    }
}
