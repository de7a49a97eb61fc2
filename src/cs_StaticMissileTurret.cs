/*
 * Runs a stationary turret as a coroutine state machine: it waits out the intro, idles until the
 * light orb or the player is within range, fires homing missiles while either stays in range, and
 * stops once the game controller's exit flag is set. Awake sets Intro before Start caches the
 * targets, builds the hidden range circle and calls NextState. Each looping state leaves its loop
 * when aiMBotState changes, then calls NextState itself. The material colour shows the phase:
 * white idle, blue ready, red reloading, black blocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cs_StaticMissileTurret : MonoBehaviour 
{
	//=== Shared Vars ======
	public GameObject goMissileExplosion = null;
	/// <summary>
	/// Changing this from Update or another script ends the running state's loop, and NextState
	/// then starts the coroutine named after the new value.
	/// </summary>
	public AimBotState aiMBotState; //Creates a State Machine.
	public enum AimBotState //Create States to simplify turret behaviors.
	{
		Idle, 
		Attack,
		Die,
		Intro,
		Victory,
	}

	private Transform playerTarget;//Find Player.
	private Transform orbTarget;//Find Orb.
	private float playerDistance;//Set Player Distance.
	private float orbDistance;//Set Orb Distance.

	public Animator mlbAnime;

	public GameObject homingMissilePF; //Create a variable that stores Prefab of projectile object.
	protected int homingMissileCount = 0; //Keep track of number of projectiles fired.

	protected Transform myTransform; //Reference to x and y transform of object.

	protected Vector3 walkAmount; //Keep track of the distance travelled.

	protected GameObject lightOrbObj;
	protected GameObject darkOrbObj;

	protected float origX;
	protected float tmpSpeed;

	public float walkDistance = 3.0f;//Walk Distance.
	public float walkSpeed = 2f;//Walk Speed.

	public bool facingLeft = true; //Should Missile flip its sprite in the direction of movements.

	public AudioClip shootSfx;
	protected float walkingDirection = 1f; //Track X direction.
	private bool facingRight = true;
	private LineRenderer line;

	public int segments;
	public float xRadius;
	public float yRadius;

	public Animator anim;

	private Color cooldownState;
	//=======================

	// Use this for initialization
	void Awake () 
	{
		myTransform = transform; //Links transform.
		aiMBotState = AimBotState.Intro;
	}

	void Start () 
	{
		origX = transform.position.x;
		// Both tagged objects must exist when Start runs, or .transform throws on the null result
		// and NextState is never reached.
		playerTarget = GameObject.FindWithTag("Player").transform;//Find player in the level.
		orbTarget = GameObject.FindWithTag("LightOrb").transform;//Find orb in the level.
		playerDistance = 5f;//Miimum distance.
		orbDistance = 5f;//Miimum distance.
		tmpSpeed = -walkSpeed;

		// The range circle takes the orb range as its radius, so it outlines the 5-unit trigger
		// distance; local space keeps it centred on the turret.
		xRadius = yRadius = orbDistance;
		segments = 36;
		line = gameObject.GetComponent<LineRenderer> ();
		line.SetVertexCount (segments + 1);
		line.SetWidth (.15f,.15f);
		line.useWorldSpace = false;
		CreatePoints ();
		line.enabled = false;
		// begin
		NextState ();//Begin State.
	}
	IEnumerator IntroState () 
	{
		while(aiMBotState == AimBotState.Intro)
		{
			if(cs_Gamecontroller.introEnded == true && cs_Gamecontroller.dialogue == false)
			{
				aiMBotState = AimBotState.Idle;
			}
			yield return 0;
		}
		
		NextState();
	}
	IEnumerator IdleState () 
	{

		cooldownState = renderer.material.color;
		cooldownState = Color.white;
		renderer.material.color = cooldownState;

		// GetDistance returns 0 when a tagged target is absent, which also counts as in range
		// here.
		while(aiMBotState == AimBotState.Idle)
		{
			if(GetDistance (orbTarget) < orbDistance || GetDistance (playerTarget) < playerDistance)
			{
				if(cs_Gamecontroller.introEnded == true && cs_Gamecontroller.dialogue == false)
				{
					aiMBotState = AimBotState.Attack;
					cooldownState = renderer.material.color;
						cooldownState = Color.blue;
					renderer.material.color = cooldownState;
				}
			}
			yield return 0;
		}
		
		NextState();
	}
	IEnumerator VictoryState () 
	{


		yield return 0;
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(1))
		{
			line.enabled = true;
		}
		if(Input.GetMouseButtonUp(1))
		{
			line.enabled = false;
		}

		// Checked every frame, so the exit flag overrides any state; VictoryState starts no
		// further state, leaving the turret inactive.
		if(cs_Gamecontroller.exitBool == true)
		{
			aiMBotState = AimBotState.Victory;
		}
	}

	IEnumerator AttackState ()
	{
		while(aiMBotState == AimBotState.Attack)
		{
			cooldownState = renderer.material.color;
			yield return new WaitForSeconds(1f);
			// Counts every object tagged Missile in the scene, so at most four can be out. A
			// firing cycle takes three seconds: one before the check, two reloading.
			if (GameObject.FindGameObjectsWithTag("Missile").Length < 4)
			{
				// Spawns at the turret's x and y but on the player's z plane.
				Vector3 newPos = new Vector3(transform.position.x ,transform.position.y , playerTarget.transform.position.z);
				cs_Singleton<cs_AudioManager>.Instance.Play(shootSfx, cs_AudioManager.SFXVol);
				GameObject homingMiss = Instantiate(homingMissilePF, newPos, Quaternion.identity) as GameObject;
				homingMiss.name = "homingMiss";
				homingMissileCount++;
				anim.SetBool ("reLoading", true);
				cooldownState = Color.red;
				renderer.material.color = cooldownState;
				yield return new WaitForSeconds(2f);
				anim.SetBool ("reLoading", false);
					cooldownState = Color.blue;
				renderer.material.color = cooldownState;
				homingMissileCount--;
			}
			else
			{
					cooldownState = Color.black;
					renderer.material.color = cooldownState;
			}

			// Both targets must be out of range; with a target missing, GetDistance gives 0 and
			// the turret stays in Attack.
			if(GetDistance (orbTarget) > orbDistance && GetDistance (playerTarget) > playerDistance )
			{
				aiMBotState = AimBotState.Idle;
			}

			yield return 0;
		}
		
		NextState();
	}

	/// <summary>
	/// Attack becomes "AttackState", looked up among private instance methods; a state without such
	/// a method leaves info null and Invoke throws.
	/// </summary>
	public void NextState() 
	{
		string methodName = aiMBotState.ToString() + "State";
		System.Reflection.MethodInfo info = 
			GetType().GetMethod(methodName,
			                    System.Reflection.BindingFlags.NonPublic | 
			                    System.Reflection.BindingFlags.Instance);
		StartCoroutine( (IEnumerator)info.Invoke(this, null));
	}

	public float GetDistance(Transform Target)
	{

		if (GameObject.FindWithTag("Player") != null)
		{
			if (GameObject.FindWithTag("LightOrb") != null)
			{
				return (Target.position - myTransform.position).magnitude;
			}
		}
		return 0f;
	}
	//Kill Player if they touch.
	void OnCollisionEnter2D( Collision2D collisionVar)
	{
		if(collisionVar.gameObject.tag == "Player")
		{
			collisionVar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Die;
			
			//spawn killed player effect.
			Instantiate(goMissileExplosion, collisionVar.gameObject.transform.position, collisionVar.gameObject.transform.rotation);
		}
	}
	
	void CreatePoints ()
	{
		float x;
		float y;
		float z = 0f;
		
		float angle = 20f;
		// Writes segments + 1 points so the last repeats the first and closes the loop; with 36
		// segments they run from 20 to 380 degrees in 10-degree steps. Sine gives x and cosine
		// gives y, so the angle is measured clockwise from +y.
		for (int i = 0; i < (segments + 1); i++)
		{
			x = Mathf.Sin (Mathf.Deg2Rad * angle) * xRadius;
			y = Mathf.Cos (Mathf.Deg2Rad * angle) * yRadius;
			
			line.SetPosition (i,new Vector3(x,y,z) );
			
			angle += (360f / segments);
		}
	}
}
