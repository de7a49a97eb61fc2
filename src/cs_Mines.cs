/*
 * Explodes a mine when a player without a bubble overlaps it, or when another mine's explosion
 * object reaches it, so mines can set each other off.
 */
using UnityEngine;

public class cs_Mines : MonoBehaviour
{
    public GameObject explosionRangePF;
    public AudioClip explosionSfx;

    void OnTriggerStay2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player" && 
            colliderVar.gameObject.GetComponent<cs_Player>().hasBubble == false)
        {
            colliderVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<cs_CameraShake>().screenShake();
            GenerateExplosion();
        }
        if (colliderVar.gameObject.name == "MinesExplosion")
        {
            GenerateExplosion();
        }
    }

    void GenerateExplosion()
    {
        // Naming the spawned explosion MinesExplosion is what lets nearby mines recognise it in
        // OnTriggerStay2D; the mine then destroys itself.
        GameObject go = Instantiate(explosionRangePF, transform.position, Quaternion.identity) as GameObject;
        go.name = "MinesExplosion";
        cs_AudioManager.Instance.
           Play(explosionSfx, cs_AudioManager.SFXVol);
        Destroy(this.gameObject);
    }
}
