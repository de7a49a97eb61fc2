using UnityEngine;

public class cs_Bubble : MonoBehaviour 
{	
	public float expendingSpeed; //Bubble test value
	private float maximumScale;
	public float ExpendValue;
	private bool followPlayer;
	private GameObject player;

	private void Start()
	{
		expendingSpeed = 5f;
		maximumScale = 1f;
		transform.localScale = Vector3.zero;
		player = GameObject.FindWithTag("Player");
	}
	
	void Update () 
	{		
		// Grows the bubble toward full scale by lerping each frame; since the lerp never passes
		// maximumScale, this keeps running once the scale is nearly full.
		if (transform.localScale.x <= maximumScale) 
		{
			Vector3 ScaleVector = transform.localScale;
			ExpendValue = Mathf.Lerp(transform.localScale.x, maximumScale, expendingSpeed * Time.deltaTime);
			ScaleVector.x = ScaleVector.y = ExpendValue;
			transform.localScale = ScaleVector;
		}

		if (followPlayer == true) 
		{
			transform.position = player.gameObject.transform.position;
		}
		
	}

	/// <summary>
	/// Touching a player-carried bubble removes this free bubble and doubles the carried bubble's
	/// size while the doubled size stays within four times full scale, so it grows 1, 2, 4 and then stops.
	/// </summary>
	void OnTriggerEnter2D (Collider2D colliderVar) 
	{
		if ((colliderVar.gameObject.name == "BubbleOnPlayer")&& !followPlayer)
		{
			Destroy(gameObject);
			Vector3 newScaleValue;
			Vector3 playerscalevector = colliderVar.gameObject.transform.localScale;
			if (playerscalevector.x * 2 <= maximumScale*4)
			{
				newScaleValue = colliderVar.gameObject.transform.localScale;
				newScaleValue.x = newScaleValue.y *= 2;
				colliderVar.gameObject.transform.localScale = newScaleValue;
			}			
		}
	}
	
	public void PlayerToFollow()
	{
		followPlayer = true;
	}

	/// <summary>
	/// Spikes pop any bubble; if it was the one on the player, the player may receive a new one.
	/// </summary>
	void OnTriggerStay2D (Collider2D colliderVar)
	{
		if(colliderVar.gameObject.name == "prefb_Spike")
		{
			Destroy(gameObject);
			if(followPlayer)player.GetComponent<cs_Player>().hasBubble = false;
		}
	}
}
