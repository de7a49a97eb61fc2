/*
 * Unlocks a door by turning off its box collider and clearing the Animator's Locked flag. The
 * unlock clip plays only if the door was still locked.
 */
using UnityEngine;

public class cs_TriggerDoor : MonoBehaviour {
    public AudioClip unlockSfx;

    public void UnlockDoor()
    {
        if (transform.GetComponent<Animator>().GetBool("Locked") == true)
            cs_Singleton<cs_AudioManager>.Instance.Play(unlockSfx, cs_AudioManager.SFXVol);
        transform.GetComponent<BoxCollider2D>().enabled = false;
        transform.GetComponent<Animator>().SetBool("Locked", false);
    }
}
