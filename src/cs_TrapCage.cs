using UnityEngine;

/// <summary>
/// A cage that, once falling is set, moves back to its starting position and spawns dust when it
/// lands.
/// </summary>
public class cs_TrapCage : MonoBehaviour 
{
	//Shared Variables:
	public Vector3 originalPos;
	public bool falling;
	public GameObject dust = null;
	
	// Use this for initialization
	void Awake () 
	{
		originalPos = transform.position;
	}

	void Update () 
	{
		//Magnetic logic for cage to fall to the ground.
		if (falling == true)
		{
			// The step of 0.5 units is per frame, not per second, so fall speed depends on frame
			// rate.
			this.transform.position = Vector3.MoveTowards (transform.position, originalPos, 0.5f);

			float sqrRemainingDistance = (transform.position- originalPos).sqrMagnitude;
			
			float distanceToTarget = 0.1f;

			//To determine if cage hits the ground, and plays particle effect.
			if (sqrRemainingDistance < distanceToTarget * distanceToTarget)
			{
				Vector3 dustpos = originalPos;
				// Dust is placed half a unit below the resting point.
				dustpos.y -= 0.5f;

				Instantiate(dust, dustpos, Quaternion.identity);
				falling = false;

			}
		}

	}
}
