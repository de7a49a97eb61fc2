/*
 * A one-shot switch. The first Player-tagged entry unlocks the parent's cs_Door, sets the Pressed
 * animation flag and plays the button clip, and trigOnce makes later entries do nothing.
 */
using UnityEngine;

public class cs_InteractableSwitch : MonoBehaviour {
    public AudioClip buttonSfx;
    bool trigOnce = false;

    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        if (colliderVar.gameObject.tag == "Player" && !trigOnce)
        {
            trigOnce = true;
            transform.parent.GetComponent<cs_Door>().UnlockDoor();
            transform.GetComponent<Animator>().SetBool("Pressed", true);
            cs_Singleton<cs_AudioManager>.Instance.Play(buttonSfx, cs_AudioManager.SFXVol);
        }
    }
}
