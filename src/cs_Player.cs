/*
 * Drives the rat as a state machine of coroutines that follow the light orb. Each state coroutine
 * loops once per frame while its state holds, then calls NextState, which starts the coroutine for
 * the new state. Transitions depend on the distance to the LightOrb-tagged object against a range
 * of 5, on clicks that toggle asleep, and on static flags of cs_Gamecontroller. Update and
 * FixedUpdate run alongside for god mode, the camera key and the z lock.
 */
using UnityEngine;
using System.Collections;

public class cs_Player : MonoBehaviour
{
	GameObject godModeGO;
	public enum State
	{
		Sleep,
		Idle,
		Follow,
		Die,
		Event1,
		ConveyBelt,
		Intro,
		Victory
	};

	public State state;
	public ParticleSystem runningDust;

	private Transform lightOrb;
	private Transform mainCamera;
	private GameObject controller;
	private GameObject intro;
	private float orbDetectionRange;
	private Vector3 positionSet;

	public bool hasBubble;
	public bool asleep;
	public bool autoPlay;
	public bool godMode;

	public Animator anim;
	public AudioClip deathSfx;
	public AudioClip wakeUpSfx;
	public AudioClip sleepSfx;

	private bool playedOnce;
	
	//line renderer stuff
	private LineRenderer line;
	public int segments;
	public float xRadius;
	public float yRadius;


	private float speed = 3.0f;
	bool facingRight = true;

	void Start ()
	{
		lightOrb = GameObject.FindWithTag ("LightOrb").transform;
		mainCamera = GameObject.FindWithTag ("MainCamera").transform;
		controller = GameObject.FindWithTag ("GameController");
		intro = GameObject.Find ("prefb_LevelIntro");
		
		orbDetectionRange = 5f;
		// playedOnce starts true so that the first pass through DieState plays the death effects
		// and counts the death.
		playedOnce = true;
		anim = GetComponent<Animator> ();
		state = State.Intro;
		
		anim.SetBool ("isSleeping", true);
		asleep= true;

		// The detection ellipse gets a vertical radius of 10, twice the range, and stays hidden
		// while the line renderer is disabled.
		yRadius = orbDetectionRange * 2f;
		segments = 36;
		line = gameObject.GetComponent<LineRenderer>();
		line.SetVertexCount (segments + 1);
		line.SetWidth (0.15f, 0.15f);
		line.useWorldSpace = false;
		CreatePoints ();
		line.enabled = false;
		
		godModeGO = GameObject.Find ("GodMode-Text");
		godModeGO.SetActive (false);

		NextState ();
	}

	IEnumerator IdleState ()
	{
		while (state == State.Idle) {
			anim.SetBool ("isMoving", false);
			gameObject.transform.FindChild("prefb_RunDust").gameObject.SetActive(false);
			// At exactly distance 5, neither this test nor Follow's passes, so the current state
			// is kept.
			if (GetOrbDistance () < orbDetectionRange)
					state = State.Follow;
			
			yield return 0;
		}
		NextState();
	}
	
	
	
	IEnumerator FollowState ()
	{
		while (state == State.Follow) {
			transform.position = Vector3.MoveTowards (transform.position, lightOrb.position, Time.deltaTime * speed);
			anim.SetBool ("isMoving", true);
			gameObject.transform.FindChild("prefb_RunDust").gameObject.SetActive(true);
			Vector3 flipDir = transform.localScale;
			GameObject cheese = GameObject.FindGameObjectWithTag("LightOrb");
			float heading = cheese.transform.position.x - transform.position.x;
			// Flips by negating scale x only when heading and facing disagree, and turns the dust
			// particles to match.
			if(heading < 0 && facingRight) 
			{ 
				flipDir.x *= -1; 
				facingRight = false; 
				gameObject.transform.FindChild("prefb_RunDust").GetComponent<ParticleSystem>().startSpeed = -3.0f;
			} 
			if(heading > 0 && !facingRight) 
			{ 
				flipDir.x *= -1; 
				facingRight = true; 
				gameObject.transform.FindChild("prefb_RunDust").GetComponent<ParticleSystem>().startSpeed = 3.0f;
			} 
			
			transform.localScale = flipDir;
			
			if (GetOrbDistance () > orbDetectionRange)
					state = State.Idle;
			
			// A click within range toggles asleep; with autoPlay on, clicks are ignored here.
			if (GetOrbDistance () < orbDetectionRange && Input.GetMouseButtonUp (0) && !autoPlay)
					asleep = !asleep;
			if (asleep) 
				state = State.Sleep;
			
			yield return 0;
		}
		NextState();
	}
	
	IEnumerator SleepState ()
	{
		if(!autoPlay) cs_AudioManager.Instance.PlayLoop (sleepSfx, cs_AudioManager.SFXVol, 0f, false);
		while (state == State.Sleep) 
		{
			anim.SetBool ("isSleeping", true);
			gameObject.transform.FindChild("prefb_RunDust").gameObject.SetActive(false);
			// && binds before ||, so with autoPlay on, asleep toggles without a click or a range
			// check.
			if (GetOrbDistance () < orbDetectionRange && Input.GetMouseButtonUp (0) || autoPlay) 
			{
				if(!autoPlay) cs_AudioManager.Instance.StopSound (GameObject.Find ("Audio: human snore").GetComponent<AudioSource>());
				asleep=!asleep;
				cs_AudioManager.Instance.Play (wakeUpSfx, cs_AudioManager.SFXVol);
			}
			if(!asleep)
			{
			      anim.SetBool ("isSleeping", false);
			      state = State.Follow;
			}
			yield return 0;
		}
		NextState();
	}

	IEnumerator IntroState ()
	{
		while (state == State.Intro) 
		{
			anim.SetBool ("isSleeping", true);
			// The intro ends on a click within range once no dialogue is open and the intro
			// animation has finished. The level intro is then either auto-played or deactivated.
			if (GetOrbDistance () < orbDetectionRange && Input.GetMouseButtonUp (0) && !cs_Gamecontroller.dialogue && cs_Gamecontroller.introAnimationEnded) 
			{
				asleep = !asleep;
				cs_Gamecontroller.introEnded = true;
				if(autoPlay) intro.GetComponent <cs_LevelIntro>().autoPlay ();
				else intro.GetComponent <cs_LevelIntro>().DeactivateState ();
			}
			// With autoPlay on, the rat passes through Sleep instead of going straight to Follow.
			if(!asleep && autoPlay) state = State.Sleep;
			else if (!asleep) 
			{
				anim.SetBool ("isSleeping", false);
				state = State.Follow;
				cs_AudioManager.Instance.Play (wakeUpSfx, cs_AudioManager.SFXVol);
			}
			yield return 0;
		}
		
		
		NextState();
	}
	IEnumerator DieState ()
	{
		// In god mode, death is cancelled and the rat returns to Idle.
		if(godMode) state = State.Idle;
		else
		{
			if (playedOnce) 
			{
				anim.SetBool ("isDead", true);
				cs_AudioManager.Instance.Play (deathSfx, cs_AudioManager.SFXVol);
				cs_Gamecontroller.deathCount++;
				playedOnce = false;
			}
			StartCoroutine ("ResetLevel");
			// Hiding the sprite and disabling the box collider take the rat out of play while
			// ResetLevel waits 1.5 seconds and reloads the current level.
			GetComponent<Transform>().GetComponent <SpriteRenderer>().enabled =false;
			GetComponent<Transform>().GetComponent <BoxCollider2D>().enabled =false;	
			controller.GetComponent<cs_Gamecontroller> ().SaveBGMTime ();
			yield return 0;
		}
		NextState();
	}
	
	IEnumerator Event1State ()
	{
		while (state == State.Event1) {
			anim.SetBool ("isSleeping", false);
			anim.SetBool ("isMoving", false);
			gameObject.transform.FindChild("prefb_RunDust").gameObject.SetActive(false);
			
			float maxDistanceToGoal = 0.1f;
			// Compares squared lengths against 0.1 squared (0.01), which avoids a square root. The
			// rat stops within 0.1 of the point given to SetPosition.
			float distanceSquared =  (transform.position - this.positionSet).sqrMagnitude;
			if (distanceSquared > maxDistanceToGoal * maxDistanceToGoal) 
			{
				transform.position = Vector3.MoveTowards(transform.position, this.positionSet, Time.deltaTime * speed);
			}

			yield return 0;
		}
		
		NextState ();
	}
	
	IEnumerator ConveyBeltState ()
	{
		// ConveyBelt only holds the sleeping pose and does not move the rat.
		while (state == State.ConveyBelt) {
			anim.SetBool ("isMoving", false);
			anim.SetBool ("isSleeping", true);
			yield return 0;
		}
		NextState ();
	}	

	IEnumerator VictoryState ()
	{
		// VictoryState never calls NextState, so Victory is the final state.
		while (state == State.Victory) {
			anim.SetBool ("isWon", true);
			yield return 0;
		}
	}
	 
	void NextState ()
	{
		string methodName = state.ToString () + "State";
		// Looks up a private instance method by the built name, so renaming a State value without
		// its method breaks that transition.
		System.Reflection.MethodInfo info = GetType ().GetMethod (methodName,System.Reflection.BindingFlags.NonPublic | 
			System.Reflection.BindingFlags.Instance);
		StartCoroutine ((IEnumerator)info.Invoke (this, null));
	}
	
	public float GetOrbDistance ()
	{
		return (transform.position - lightOrb.transform.position).magnitude;
	}
	
	void Update ()
	{
		if (godMode) {
			transform.GetComponent <SpriteRenderer> ().material.color = Color.magenta;
			godModeGO.SetActive (true);
		} else {
			godModeGO.SetActive (false);
			transform.GetComponent <SpriteRenderer> ().material.color = Color.white;
		}
		
		if (cs_Gamecontroller.exitBool == true) {
			if(GameObject.Find ("GodMode-Text") != null)
			godModeGO.SetActive (false);
		}
		
		// Keeps the rat upright while it is parented to an object tagged Wheel.
		if (transform.parent != null && transform.parent.tag == "Wheel") {
			transform.rotation = Quaternion.AngleAxis (0, Vector3.forward);
		}
		
		//locks z-axis
		Vector3 tempPos = new Vector3 (transform.position.x, transform.position.y, 0);
		transform.position = tempPos;
	}

	void FixedUpdate()
	{
		if (Input.GetKeyUp (KeyCode.G))
			godMode = !godMode;

		// Space passes the rat's current position to the camera's SetToChar.
		if (Input.GetKeyDown (KeyCode.Space)) 
			mainCamera.GetComponent<cs_RTSCamera>().SetToChar(transform.position, false, 1f);
	}
	
	public void respawnPosition (Vector3 pos)
	{
		transform.position = pos;
	}
	
	IEnumerator ResetLevel ()
	{
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel (Application.loadedLevel);
	}
	
	void CreatePoints ()
	{
		float x;
		float y;
		float z = 0f;

		float angle = 20f;
		// Places segments + 1 points on an ellipse, starting at 20 degrees and stepping
		// 360/segments. With 36 segments each step is 10 degrees, and the last point, at 380
		// degrees, repeats the first to close the loop.
		for (int i = 0; i < (segments + 1); i++) {
			x = Mathf.Sin (Mathf.Deg2Rad * angle) * xRadius;
			y = Mathf.Cos (Mathf.Deg2Rad * angle) * yRadius;
			
			line.SetPosition (i, new Vector3 (x, y, z));
			angle += (360f / segments);
		}
	}
	
	/// <summary>
	/// Sets the target that Event1State walks toward.
	/// </summary>
	public void SetPosition (Vector3 thePosition)
	{
		positionSet = thePosition;
	}
}
