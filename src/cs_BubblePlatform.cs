/*
 * While a player without a bubble stays in this trigger, spawns a green bubble at the player,
 * named so cs_Bubble treats it as carried, and makes it follow the player.
 */
using UnityEngine;

public class cs_BubblePlatform : MonoBehaviour {

	public GameObject bubble;
	public AudioClip bubbleSfx;

	void OnTriggerStay2D(Collider2D colliderVar)
	{
		if (colliderVar.tag=="Player" && !colliderVar.gameObject.GetComponent<cs_Player> ().hasBubble)
		{
			Vector3 BubblePos= transform.position;
			cs_AudioManager.Instance.Play(bubbleSfx,cs_AudioManager.SFXVol);
			BubblePos = colliderVar.gameObject.transform.position;
			GameObject BubbleClone = Instantiate (bubble, BubblePos, Quaternion.identity) as GameObject;
			BubbleClone.name="BubbleOnPlayer";
			BubbleClone.GetComponent<cs_Bubble>().PlayerToFollow();
			BubbleClone.GetComponent<SpriteRenderer>().color = Color.green;

			// Setting hasBubble makes the next trigger step skip the spawn, so only one bubble is
			// attached.
			colliderVar.gameObject.GetComponent<cs_Player>().hasBubble=true;

		}
	}
}
