/*
 * Sweeps a rotating hazard back and forth about its z axis once the intro is over and no dialogue
 * is open, and kills the player on contact. Update starts one chain of coroutines a single time:
 * Towards picks whether the first sweep turns negative (SweepDown) or positive (SweepDown2). Each
 * coroutine takes one step, waits a frame and restarts itself, handing over to its opposite sweep
 * at the limit.
 */
using UnityEngine;
using System.Collections;

public class cs_SweepingGun : MonoBehaviour 
{
	//Shared Variables;
	public enum wardDirection{
		Up,
		Down
	};
	/// <summary>
	/// Degrees turned in the current sweep; reset to 0 at each handover.
	/// </summary>
	private float angleMoved;

	public wardDirection Towards;
	public float sweepAngle = 0.5f;
	public float downAngleLimit = 90.0f;
	public float upAngleLimit = 90.0f;

	private bool once;

	/// <summary>
	/// True only until the first return sweep starts, so only the opening sweep stops at
	/// downAngleLimit.
	/// </summary>
	private bool oneRun = true;

	// Start is called before the first frame update

	void Start () 
	{
		angleMoved = 0.0f;
	}

	void Update () {
		if (cs_Gamecontroller.introEnded == true && cs_Gamecontroller.dialogue == false)
		{
			// once stops a new chain from starting on later frames.
			if(once == false)
			{	
				if(Towards == wardDirection.Up)
				{
					StartCoroutine( "SweepDown2");
				}
				if(Towards == wardDirection.Down)
				{
					StartCoroutine( "SweepDown");
				}
				once = true;
			}
		}
	}

	IEnumerator SweepDown()
	{
		// With defaults, the first sweep makes 180 steps of 0.5 for 90 degrees from rest; every
		// later sweep runs to downAngleLimit + upAngleLimit, 360 steps for 180 degrees, spanning
		// both sides.
		if(angleMoved < downAngleLimit && oneRun == true)
		{
			transform.Rotate(new Vector3(0, 0, -sweepAngle));
			angleMoved += sweepAngle;

		}
		else if (angleMoved < downAngleLimit + upAngleLimit && oneRun == false)
		{
			transform.Rotate(new Vector3(0, 0, -sweepAngle));
			angleMoved += sweepAngle;	
		}
		else if (angleMoved >= downAngleLimit)
		{
			// The limit is reached: the chain stops by name, resets the angle and passes control
			// to the return sweep.
			yield return new WaitForSeconds (0);
			StopCoroutine("SweepDown");
			angleMoved = 0.0f;
			StartCoroutine("SweepUp");
		}


		yield return new WaitForSeconds (0);
		StartCoroutine("SweepDown");
	}

	IEnumerator SweepUp()
	{
		oneRun = false;
		if(angleMoved < upAngleLimit + downAngleLimit)
		{
			transform.Rotate(new Vector3(0, 0, sweepAngle));
			angleMoved += sweepAngle;		
		}
		else if (angleMoved >= upAngleLimit)
		{
			yield return new WaitForSeconds (0);
			StopCoroutine("SweepUp");
			angleMoved = 0.0f;
			StartCoroutine("SweepDown");
		}
		
		yield return new WaitForSeconds (0);
		StartCoroutine("SweepUp");
	}

	/// <summary>
	/// Mirrors SweepDown with the signs flipped, so the first sweep turns the positive z way.
	/// </summary>
	IEnumerator SweepDown2()
	{
		if(angleMoved < downAngleLimit && oneRun == true)
		{
			transform.Rotate(new Vector3(0, 0, sweepAngle));
			angleMoved += sweepAngle;
			
		}
		else if (angleMoved < downAngleLimit + upAngleLimit && oneRun == false)
		{
			transform.Rotate(new Vector3(0, 0, sweepAngle));
			angleMoved += sweepAngle;	
		}
		else if (angleMoved >= downAngleLimit)
		{
			yield return new WaitForSeconds (0);
			StopCoroutine("SweepDown2");
			angleMoved = 0.0f;
			StartCoroutine("SweepUp2");
		}
		
		
		yield return new WaitForSeconds (0);
		StartCoroutine("SweepDown2");
	}
	
	IEnumerator SweepUp2()
	{
		oneRun = false;
		if(angleMoved < upAngleLimit + downAngleLimit)
		{
			transform.Rotate(new Vector3(0, 0, -sweepAngle));
			angleMoved += sweepAngle;		
		}
		else if (angleMoved >= upAngleLimit)
		{
			yield return new WaitForSeconds (0);
			StopCoroutine("SweepUp2");
			angleMoved = 0.0f;
			StartCoroutine("SweepDown2");
		}
		
		yield return new WaitForSeconds (0);
		StartCoroutine("SweepUp2");
	}



	//Kill Player if they touch.
	void OnTriggerEnter2D( Collider2D collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			collider.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
		}
	}
}
