using UnityEngine;

public class cs_TempFlip : MonoBehaviour {
	
	private bool facingRight = true; //For determining which way the player is currently facing.
	
	// Update is called once per frame
	void Update () 
	{
		FlipDirection();
	}
	
	/// <summary>
	/// Mirrors the sprite on x so it faces the light orb. The facingRight flag stops it flipping
	/// again every frame.
	/// </summary>
	void FlipDirection()
	{
		Vector3 theScale = transform.localScale;
		if(GameObject.FindGameObjectWithTag("LightOrb") != null)
		{
			GameObject lightOrb = GameObject.FindGameObjectWithTag("LightOrb");
			float moveDirection = lightOrb.transform.position.x - transform.position.x;

			if (moveDirection< 0 && facingRight)
			{
				theScale.x *= -1;
				facingRight = false;
			}
			if (moveDirection > 0 && !facingRight)
			{
				theScale.x *= -1;
				facingRight = true;
			}

			
			transform.localScale = theScale;
		}
	}
}
