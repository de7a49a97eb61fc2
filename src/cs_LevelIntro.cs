/*
 * Level_Intro script.
 * Handles the animations to set up the level, intended to be used as a landing page for players to tap detectors in order.
 * last updated: 24/09/14
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// The level intro overlay. It waits out its animation, slides away, then lets other scripts switch
/// every detector on and later back off.
/// </summary>
public class cs_LevelIntro : MonoBehaviour 
{
//Shared Variables:
	public State state; //State of the Intro.
	public enum State //List of the states.
	{
		animationWait,
		activateDetectors,
		deactivateDetectors,
		autoPlay,
	}

	private GameObject[] Detectors; //List of detectors in the level.
	
	private bool activateDetectors = false; //Detector state.
	private bool stopAnimation = false; //State to kill animation.

	private Animator anim; //Animation.
	private float timeTilEnd = 0.0f; //Time left to complete the animations.

	private bool deactivatedAll = false; //If all detectors have been deactivated.

	private float timeDelay = 3.2f; //Delay time before clearing level intro.
	void Start () 
	{
		//Allows all the Detectors to be shown.
		Transform[] ts = GetComponentsInChildren<Transform>(); 
		// Every child, including this object, must have a SpriteRenderer, or this loop throws.
		foreach(Transform t in ts)
		{
			t.GetComponent<SpriteRenderer>().enabled = true;
		}
		
		timeTilEnd = timeDelay;

		anim = GetComponent<Animator>();
		Detectors = GameObject.FindGameObjectsWithTag("Detector");

		//If an animation has been completed - Skip the animation to activate the detectors.
		if (cs_Gamecontroller.introAnimationEnded == true)
		{
			timeTilEnd = 0.0f;
		}

		state = State.animationWait;
		stopAnimation = false;
		NextState();
	}

	private static int endAnimState = Animator.StringToHash("Base.Idle");

	IEnumerator animationWaitState() 
	{
		//While animation is playing,  slide the animations up to clear the screen.
		while(state == State.animationWait)
		{ 				
			AnimatorStateInfo currentBaseState = anim.GetCurrentAnimatorStateInfo(0);	
			// Once the timer runs out, Move runs every frame while the state stays animationWait,
			// pushing the overlay up 60 units each time, unless a tap has already moved it.
			if(timeTilEnd <= 0.0f && !stopAnimation)
			{
				Move();
				cs_Gamecontroller.introAnimationEnded = true; //Flag for animations done.
			}
			timeTilEnd -= Time.deltaTime;
			yield return 0;
		}

		NextState();
	}

	/// <summary>
	/// This moves the root transform 60 units for each child, not each child, so n children move it
	/// 60 × n units.
	/// </summary>
	void Move()
	{
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts)
		{
			Vector3 temp = transform.position;
			temp.y += 60.0f;
			transform.position = temp;
		}
	}

	/// <summary>
	/// Switches detectors on one by one, half a second apart, and locks them against right-click
	/// toggling while the intro drives them.
	/// </summary>
	IEnumerator activateDetectorsState() 
	{
		Screen.showCursor = false; //Cursor will be hidden, since all the detectors are turned on.
		foreach(GameObject obj in Detectors)
		{
			obj.GetComponent<cs_Detector>().mouseLocked = true; //Locked modifications since we will be activating it for the intro.
			obj.GetComponent<cs_Detector>().UpdateDetector();
			yield return new WaitForSeconds(0.5f);
		}

		while(state == State.activateDetectors)
		{
			yield return 0;
		}
		NextState();
	}

	/// <summary>
	/// Toggles each detector again and unlocks it. This only turns them off if the activate pass
	/// ran first.
	/// </summary>
	IEnumerator deactivateDetectorsState() 
	{
		deactivatedAll = false;

		foreach(GameObject obj in Detectors)
		{
			obj.GetComponent<cs_Detector>().mouseLocked = false;//Player can now modifiy the detectors.
			obj.GetComponent<cs_Detector>().UpdateDetector();
		}
		deactivatedAll = true;

		yield return 0;
	}
	IEnumerator autoPlayState() 
	{
		yield return 0;
	}

	void Update () 
	{
		// The intro destroys itself only after the game controller ends the intro and every
		// detector has been switched back.
		if (cs_Gamecontroller.introEnded == true && deactivatedAll == true)
		{
			Screen.showCursor = false;
			Destroy(this.gameObject);
		}
		if (Input.GetMouseButtonUp(0) && state == State.animationWait && cs_Gamecontroller.introAnimationEnded == false)
		{
			Move();
			stopAnimation = true;
			// StopCoroutine by name does not stop a coroutine started from an IEnumerator, so this
			// call has no effect on the running wait; stopAnimation keeps it from moving again.
			StopCoroutine("animationWaitState");
			cs_Gamecontroller.introAnimationEnded = true;
		}
	}

	public void activateState() //Flags for other classes.
	{
		state = State.activateDetectors;
	}

	public void DeactivateState()   //Flags for other classes.
	{
		state = State.deactivateDetectors;
	}

	public void autoPlay()  //Flags for other classes.
	{
		state = State.autoPlay;
	}
	
	/// <summary>
	/// Same name-based dispatch as the turret: each State value needs a matching private method
	/// named with the value plus "State".
	/// </summary>
	void NextState() 
	{
		string methodName = state.ToString() + "State";
		System.Reflection.MethodInfo info = 
			GetType().GetMethod(methodName,
			                    System.Reflection.BindingFlags.NonPublic | 
			                    System.Reflection.BindingFlags.Instance);
		StartCoroutine( (IEnumerator)info.Invoke(this, null));
	}

}
