/*
 * Emits a bubble every three seconds once the intro has ended and no dialogue is showing. A free
 * bubble is pushed along the chosen direction and removed after twenty seconds. If a player
 * without a bubble is inside the trigger, the next bubble is attached to that player instead. The
 * trigger callbacks record the player and its position, and Update uses that record once.
 */
using UnityEngine;
using System.Collections;

public class cs_BubbleSpawner : MonoBehaviour
{
	
	public enum direction
	{
		Up,
		Down,
		Left,
		Right,
	}

	public direction currentDirection;
	public Vector3 directionVector;
	public GameObject bubble;
	public float bubbleSpeed=75f;
	public bool spawn;
	private	bool followPlayer;

	private Vector3 playerPosition;
	int randomNum;
	GameObject player;
	public Animator anima;
	public AudioClip bubbleSfx;
	// Use this for initialization
	void Start ()
	{
		spawn = true;
		anima = GetComponent<Animator> ();
		// Maps the chosen direction to a push vector and an animator value. Left and Right share
		// value 2, so Left mirrors the sprite by negating scale x.
		switch(currentDirection)
		{
		case direction.Up:
			directionVector = new Vector3 (0, 1, 1);
			anima.SetInteger("directionType",3);
			break;
		case direction.Down:
			directionVector = new Vector3 (0, -1, 1);
			anima.SetInteger("directionType",1);
			break;
		case direction.Left:
			directionVector = new Vector3 (-1, 0, 1);
			anima.SetInteger("directionType",2);
			Vector3 spawnerScaleVector = transform.localScale;
			spawnerScaleVector.x*=-1;
			transform.localScale = spawnerScaleVector;
			break;
		case direction.Right:
			directionVector = new Vector3 (1, 0, 1);
			anima.SetInteger("directionType",2);
			break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue) {
			if (spawn) {
				Vector3 BubblePos = transform.position;      
				cs_AudioManager.Instance.Play (bubbleSfx, cs_AudioManager.SFXVol);
				if (followPlayer) {
					BubblePos = playerPosition;
					GameObject BubbleClone = Instantiate (bubble, playerPosition, Quaternion.identity) as GameObject;
					BubbleClone.name = "BubbleOnPlayer";
					BubbleClone.GetComponent <cs_Bubble> ().PlayerToFollow ();
					BubbleClone.GetComponent <SpriteRenderer> ().color = Color.green;
					player.gameObject.GetComponent <cs_Player> ().hasBubble = true;
					followPlayer = false;
				} else {
					GameObject BubbleClone = Instantiate (bubble, BubblePos, Quaternion.identity) as GameObject;
					BubbleClone.name = "Bubble";
					BubbleClone.transform.parent = transform.parent;
					// The force becomes a Vector2, so the z of 1 is dropped. Right with the
					// default speed pushes with (75, 0).
					BubbleClone.rigidbody2D.AddForce (directionVector * bubbleSpeed);
					Destroy (BubbleClone, 20f);
				}

				
				// Clearing spawn here and restoring it in CountDown after 3 seconds limits
				// emission to one bubble per interval.
				spawn = false;
				StartCoroutine ("CountDown");
			}
		}
	}
	
	IEnumerator CountDown ()
	{
		yield return new WaitForSeconds (3);
		spawn = true;	
	}

	void OnTriggerStay2D(Collider2D colliderVar)
	{
		if (colliderVar.tag=="Player" && !colliderVar.gameObject.GetComponent<cs_Player>().hasBubble)
		{

			player = colliderVar.gameObject;
			playerPosition = colliderVar.gameObject.transform.position;
			followPlayer = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D colliderVar)
	{
		if (colliderVar.tag=="Player" && !colliderVar.gameObject.GetComponent<cs_Player>().hasBubble)
		{	followPlayer = false;			}
	}

}
