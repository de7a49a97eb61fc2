/*
 * On every Player-tagged entry, unlocks the parent's cs_TriggerDoor, greys this sprite, clears the
 * Unpressed flag and plays the button clip. There is no guard, so each entry repeats all four
 * steps.
 */
using UnityEngine;

public class cs_TriggerDoor_Trigger : MonoBehaviour {
    public AudioClip buttonSfx;

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player")
        {
            transform.parent.GetComponent<cs_TriggerDoor>().UnlockDoor();
            transform.GetComponent<SpriteRenderer>().color = Color.grey;
            transform.GetComponent<Animator>().SetBool("Unpressed", false);
            cs_Singleton<cs_AudioManager>.Instance.Play(buttonSfx, cs_AudioManager.SFXVol);
        }
    }
}
