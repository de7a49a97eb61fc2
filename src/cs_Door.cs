/*
 * Plays the unlock sound, starts the unlocked animation and turns off the collider on each direct
 * child.
 */
using UnityEngine;

public class cs_Door : MonoBehaviour
{
	public AudioClip unlockSfx;

	public void UnlockDoor ()
	{
		cs_AudioManager.Instance.Play (unlockSfx, cs_AudioManager.SFXVol);
		transform.GetComponent <Animator> ().SetBool ("unLocked", true);
		foreach (Transform child in gameObject.transform) {
			child.GetComponent <PolygonCollider2D> ().enabled = false;
		}
	}
}
