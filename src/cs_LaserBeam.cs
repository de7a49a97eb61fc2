/*
 * Destroys any object tagged Missile that enters this object's 2D trigger.
 */
using UnityEngine;

public class cs_LaserBeam : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Missile")
        {
            Destroy(colliderVar.gameObject);
        }
    }
}
