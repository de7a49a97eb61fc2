/*
 * Runs a scripted trap encounter as a chain of coroutines, one for each value of State. A player
 * touching this trigger sets state to StartEvent, which ends the waiting coroutine. Each state
 * coroutine loops once per frame until state changes, then calls NextState, which finds the method
 * named after the new state by reflection and starts it. The phase coroutines switch child turrets
 * between attack and idle, and they move on when the count of missiles left to spawn (lowered
 * through UpdateMissileSpawn) is a multiple of 10 while the static startCheck is true. The last
 * phase ends when that count reaches zero; the turrets and cage are then blown up and players are
 * set back to Idle.
 */
using UnityEngine;
using System.Collections;

public class cs_Event1Trigger : MonoBehaviour
{
    #region Variables
    public GameObject statusScreen;
    bool eventTriggered = false;
    /// <summary>
    /// Static, so it keeps its value across instances of this component; once the opening dialogue
    /// has been seen, StartEventState skips straight to Phase1.
    /// </summary>
    public static bool firstDialogue = false;
    Transform mainCamera;
    GameObject controller;
    /// <summary>
    /// Height in world units that WaitEventState lifts the cage and each turret by, so they can
    /// fall back down to their placed positions.
    /// </summary>
    float dropDistance = 15.0f;
    bool started = false;
    bool triggered = false;
    bool deactivated = false;
    /// <summary>
    /// Lowered by one for each UpdateMissileDisplay call.
    /// </summary>
    int missilesLeft;
    /// <summary>
    /// Starts at 140 in Start and is lowered by one for each UpdateMissileSpawn call; NextPhase
    /// tests it for the phase changes and LastPhaseState ends when it reaches zero.
    /// </summary>
    int missilesToSpawn;

	public AudioClip ambienceSound;
	public AudioClip cageSFX;
	public AudioClip dustSFX;
	public AudioClip explosionSFX;
	public AudioClip confuseSFX;
	public AudioClip exclaimSFX;
	public AudioClip poofSFX;
	public AudioClip bossBGM;

	public GameObject nuke;
	public GameObject blink;
	public GameObject cage;
	public GameObject door;
	public GameObject eventDialogue;
	public GameObject expressions;

    /// <summary>
    /// Read by each state coroutine's frame loop; assigning a new value ends the running loop on
    /// its next frame, and that coroutine then starts the next one through NextState.
    /// </summary>
    public State state;
    public bool landed = false;
    /// <summary>
    /// When true, both dialogues are skipped: StartEventState goes straight to Phase1 and
    /// EndEventState finishes without waiting for the dialogue to end.
    /// </summary>
    public bool autoplay = false;

    /// <summary>
    /// Static gate for leaving Phase1 to Phase4; Start resets it to false and nothing in this class
    /// sets it true, so those phases stay put until other code sets it.
    /// </summary>
    public static bool startCheck = false;
    #endregion
    // Use this for initialization
    void Start()
    {
        startCheck = false;
        mainCamera = GameObject.FindWithTag ("MainCamera").transform;
        
        controller = GameObject.FindWithTag("GameController");
        missilesToSpawn = missilesLeft = 140;

        // NextState starts the coroutine named after state, so state must be set before that call;
        // here it starts WaitEventState.
        state = State.WaitEvent;

		cs_AudioManager.Instance.PlayLoop (ambienceSound, cs_AudioManager.BGMVol,0.0f,true);

        //update all state
        NextState();
    }

    public enum State
    {
        WaitEvent,
        StartEvent,
        EventDialogue,
        Phase1,
        Phase2,
        Phase3,
        Phase4,
        LastPhase,
        EndEvent
    }
    
    /// <summary>
    /// Moves every player to 0.3 above this trigger, puts each in the Event1 state, then sets state
    /// to StartEvent, which WaitEventState's loop sees on its next frame. Disabling the polygon
    /// collider first keeps the trigger from firing again during the event.
    /// </summary>
    void OnTriggerEnter2D(Collider2D colliderVar)
    {
        GameObject[] playerChars = GameObject.FindGameObjectsWithTag("Player");
        if ((colliderVar.gameObject.tag == "Player") && !eventTriggered)
        { 
            GetComponent<PolygonCollider2D>().enabled = false;
		    GetComponent<Animator>().SetBool ("Unpressed", false);
            foreach (GameObject player in playerChars)
            {
                var pos = transform.position;
                pos.y += 0.3f;
                player.gameObject.GetComponent<cs_Player>().SetPosition(pos);
                player.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Event1;
            }
            state = State.StartEvent;
        }
    }
    #region States
    /// <summary>
    /// Lifts the cage and each turret up by dropDistance (15) so StartEventState can drop them
    /// back, then waits one frame at a time until OnTriggerEnter2D changes the state.
    /// </summary>
    IEnumerator WaitEventState()
    {
        var pos = cage.transform.position;
        pos.y += dropDistance;
        cage.transform.position = pos;
        // Turrets are recognised as direct children with a cs_Event1MissileTurret on themselves or
        // below; every loop over children in this class uses the same test.
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                pos = child.transform.position;
                pos.y += dropDistance;
                child.transform.position = pos;
            }
        }
        while (state == State.WaitEvent)
        {
            yield return 0;
        }

        NextState();
    }

    /// <summary>
    /// Stops the ambience source found by object name, drops the cage, then drops the turrets one
    /// at a time, 0.2 seconds apart.
    /// </summary>
    IEnumerator StartEventState()
    {
        //Silence OST
        cs_AudioManager.Instance.StopSound(GameObject.Find("Audio: silentAmb").GetComponent<AudioSource>());

        //drop cage
        cage.GetComponent<cs_TrapCage>().falling = true;
		yield return new WaitForSeconds(0.2f);
		cs_AudioManager.Instance.Play (cageSFX, cs_AudioManager.SFXVol);

        //drop turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                yield return new WaitForSeconds(0.2f);
                child.GetComponent<cs_Event1MissileTurret>().falling = true;
            }
        }

        //play until turrets has landed
        float maxDistancetoGoal = 0.1f;
        // Counts landed turrets; it is declared outside the frame loop, so landings add up across
        // frames, and the next state is picked once four have landed.
        int counter = 0;
        while (state == State.StartEvent)
        {
            foreach (Transform child in transform)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
                {
                    Vector3 distance = child.transform.position - child.GetComponent<cs_Event1MissileTurret>().originalPos;
                    float distanceSquared = distance.sqrMagnitude;
                    // A falling turret counts as landed once it is within 0.1 units of
                    // originalPos; squared lengths are compared, so 0.1 becomes 0.01. Snapping it
                    // to originalPos and clearing falling means each turret is counted only once.
                    if (distanceSquared < maxDistancetoGoal * maxDistancetoGoal && child.GetComponent<cs_Event1MissileTurret>().falling)
                    {
                        child.GetComponent<cs_Event1MissileTurret>().spawnDust();
						cs_AudioManager.Instance.Play (dustSFX, cs_AudioManager.SFXVol);

                        child.transform.position = child.GetComponent<cs_Event1MissileTurret>().originalPos;
                        child.GetComponent<cs_Event1MissileTurret>().falling = false;
                        counter++;
                    }
                }

                //if all turrets has fallen
                if (counter == 4)
                {
                    // Phase1 when autoplay is set or the dialogue was already seen; otherwise
                    // EventDialogue.
                    if (autoplay || firstDialogue)
                        state = State.Phase1;
                    else
                        state = State.EventDialogue;
                }
            }
            yield return 0;
        }
		// Runs after the loop exits, whichever state was picked: boss music starts, then a one
		// second pause before the next coroutine.
		cs_AudioManager.Instance.PlayLoop (bossBGM, cs_AudioManager.BGMVol, 0.0f, true);
        yield return new WaitForSeconds(1);
        NextState();
    }

    /// <summary>
    /// Shows the dialogue object and waits until its ended flag is set, then hides it and records
    /// in firstDialogue that it has been seen.
    /// </summary>
    IEnumerator EventDialogueState()
    {
        eventDialogue.SetActive(true);
        while (state == State.EventDialogue)
        {
            if (eventDialogue.GetComponent<cs_EventDialogue>().ended)
            {
                state = State.Phase1;
                eventDialogue.SetActive(false);
            }
            yield return 0;
        }
        firstDialogue = true;
        NextState();
    }

    /// <summary>
    /// Only the turret with ID 1 attacks. When NextPhase and startCheck both hold, state moves to
    /// Phase2; that turret goes back to Idle and there is a 2.25 second pause before the next
    /// coroutine starts.
    /// </summary>
    IEnumerator Phase1State()
    {
        //enable first 1 turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 1)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState = 
                        cs_Event1MissileTurret.AimBotState.Attack;
                }
            }
        }

        while (state == State.Phase1)
        {
            // missilesToSpawn only goes down, so NextPhase passes at each multiple of 10,
            // including 140 itself; e.g. it passes at 130 but not at 129.
            if (NextPhase() && startCheck)
                state = State.Phase2;
            yield return 0;
        }

        //disable first 1 turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 1)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                        cs_Event1MissileTurret.AimBotState.Idle;
                }
            }
        }
        yield return new WaitForSeconds(2.25f);
        NextState();
    }

    /// <summary>
    /// Same pattern as Phase1, using only the turret with ID 4.
    /// </summary>
    IEnumerator Phase2State()
    {
        //enable last 1 turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 4)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                        cs_Event1MissileTurret.AimBotState.Attack;
                }
            }
        }

        while (state == State.Phase2)
        {
            if (NextPhase() && startCheck)
                state = State.Phase3;
            yield return 0;
        }

        //disable last 1 turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 4)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                        cs_Event1MissileTurret.AimBotState.Idle;
                }
            }
        }
        yield return new WaitForSeconds(2.25f);
        NextState();
    }

    /// <summary>
    /// Same pattern with turrets 2 and 3, whose volumeMod is set to 2 before they attack.
    /// </summary>
    IEnumerator Phase3State()
    {
        //enable 2 turret in the middle
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 2 ||
                    child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 3)
                {
                    //double the number of volley of missiles
                    child.GetComponentInChildren<cs_Event1MissileTurret>().volumeMod = 2.0f;

                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                   cs_Event1MissileTurret.AimBotState.Attack;
                }
            }
        }

        while (state == State.Phase3)
        {
            if (NextPhase() && startCheck)
                state = State.Phase4;
            yield return 0;
        }

        //disable turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 2 ||
                    child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 3)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                   cs_Event1MissileTurret.AimBotState.Idle;
                }
            }
        }
        yield return new WaitForSeconds(2.25f);
        NextState();
    }

    /// <summary>
    /// Same pattern with turrets 1 and 4 at volumeMod 2; the value stays on them until
    /// LastPhaseState raises it to 4.
    /// </summary>
    IEnumerator Phase4State()
    {
        //enable 2 turret at the end
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 1 ||
                    child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 4)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().volumeMod = 2.0f;

                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                   cs_Event1MissileTurret.AimBotState.Attack;
                }
            }
        }

        while (state == State.Phase4)
        {
            if (NextPhase() && startCheck)
                state = State.LastPhase;
            yield return 0;
        }

        //disable turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                if (child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 1 ||
                    child.GetComponentInChildren<cs_Event1MissileTurret>().ID == 4)
                {
                    child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                   cs_Event1MissileTurret.AimBotState.Idle;
                }
            }
        }
        yield return new WaitForSeconds(2.25f);
        NextState();
    }

    /// <summary>
    /// Every turret attacks at volumeMod 4. Unlike the earlier phases this one ignores startCheck
    /// and ends only when missilesToSpawn is zero or below; it then idles the turrets and waits
    /// three seconds.
    /// </summary>
    IEnumerator LastPhaseState()
    {
        //enable all turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                child.GetComponentInChildren<cs_Event1MissileTurret>().volumeMod = 4.0f;
                child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                    cs_Event1MissileTurret.AimBotState.Attack;
            }
        }

        while (state == State.LastPhase)
        {
            if (missilesToSpawn <= 0)
                state = State.EndEvent;

            yield return 0;
        }

        //disable all turret
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                    cs_Event1MissileTurret.AimBotState.Idle;
            }
        }
        yield return new WaitForSeconds(3f);
        NextState();
    }

    /// <summary>
    /// Puts the turrets in their End state and plays the expression sounds, then spawns a nuke 0.5
    /// below each turret, shakes the camera and destroys the door, cage and turrets before
    /// switching back to the level music.
    /// </summary>
    IEnumerator EndEventState()
    {
       
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                    cs_Event1MissileTurret.AimBotState.End;
            }
        }

        expressions.SetActive(true);
		cs_AudioManager.Instance.Play (confuseSFX, cs_AudioManager.SFXVol);
        yield return new WaitForSeconds(2.0f);
		cs_AudioManager.Instance.Play (exclaimSFX, cs_AudioManager.SFXVol);
        yield return new WaitForSeconds(1.0f);

        Destroy(expressions);
        //plant nuke and explode
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                var pos = child.transform.position;
                pos.y -= 0.5f;
				// Played once per turret, at a quarter of the effect volume.
				cs_AudioManager.Instance.Play (poofSFX, cs_AudioManager.SFXVol/4.0f);
				Instantiate(nuke, pos, Quaternion.identity);
            }
        }
        yield return new WaitForSeconds(0.5f);

		cs_AudioManager.Instance.Play (explosionSFX, cs_AudioManager.SFXVol);
        // Set before screenShake is called, so this shake lasts 1 second at magnitude 2.5.
        mainCamera.GetComponent<cs_CameraShake>().duration = 1.0f;
        mainCamera.GetComponent<cs_CameraShake>().magnitude = 2.5f;
        mainCamera.GetComponent<cs_CameraShake>().screenShake();
        Instantiate(blink, Vector3.zero, Quaternion.identity);

        //Destroy door and cage
        Destroy(door);
        Destroy(cage);

        //destroy other turrets
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                // Destroy takes effect after the current frame, so removing children here does not
                // disturb the loop over transform.
                Destroy(child.gameObject);
              
            }
        }
        cs_AudioManager.Instance.StopSound(GameObject.Find("Audio: Boss").GetComponent<AudioSource>());
		yield return new WaitForSeconds(2.0f);
		cs_AudioManager.Instance.PlayMusic (
			GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().BGM, 
            cs_AudioManager.BGMVol, 0.0f);
        //endDialogue
        if (!autoplay)
        {
            // Reuses the opening dialogue object: NextState advances it, and ended is cleared so
            // the wait below lasts until the closing dialogue finishes.
            eventDialogue.SetActive(true);

            eventDialogue.GetComponent<cs_EventDialogue>().NextState();
            eventDialogue.GetComponent<cs_EventDialogue>().ended = false;
        }
        // Setting state to WaitEvent ends this loop without a call to NextState, so no further
        // state coroutine starts after this one.
        while (state == State.EndEvent)
        {
            if (eventDialogue.GetComponent<cs_EventDialogue>().ended || autoplay)
            {
                state = State.WaitEvent;
                eventDialogue.SetActive(false);
            }
            yield return 0;
        }

        // Players are released only after the closing dialogue ends, or at once with autoplay.
        GameObject[] playerChars = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject playerChar in playerChars)
        {
            playerChar.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Idle;
        }
    }
    #endregion
    #region UniversalFunctions
    //for external scripts to activate
    public void StartEvent()
    {
        // Sets every turret to Attack at once, outside the phase sequence.
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState =
                    cs_Event1MissileTurret.AimBotState.Attack;
            }

        }
        started = true;

    }
    /// <summary>
    /// True whenever missilesToSpawn is an exact multiple of 10; negative multiples also pass,
    /// since -10 % 10 is 0.
    /// </summary>
    bool NextPhase()
    {
        if (missilesToSpawn % 10 == 0)
            return true;
        return false;
    }
    public void DeactivateChild()
    {
        // Idles every turret without changing state, so a running phase loop keeps running.
        foreach (Transform child in transform)
        {
            if (child.GetComponentInChildren<cs_Event1MissileTurret>() != null)
            {
                child.GetComponentInChildren<cs_Event1MissileTurret>().aiMBotState = 
                    cs_Event1MissileTurret.AimBotState.Idle;
            }
        }
        deactivated = true;
    }

    public void UpdateMissileDisplay()
    {
        missilesLeft--;
    }

    public void UpdateMissileSpawn()
    {
        // One call per missile spawned; NextPhase and LastPhaseState read this count.
        missilesToSpawn--;
    }

    IEnumerator NextStage()
    {
        // After five seconds, resets the controller's music time, clears the static checkpoint and
        // start position, raises currentLevel by one and shows the status screen.
        yield return new WaitForSeconds(5.0f);
        controller.GetComponent<cs_Gamecontroller>().ResetBGMTime();
        cs_Gamecontroller.checkPoint = false;
        cs_Gamecontroller.char1Pos = Vector3.zero;
        cs_Gamecontroller.currentLevel++;
        statusScreen.SetActive(true);
        StopCoroutine("NextStage");
    }
    void NextState()
    {
        // Builds a method name from state (e.g. Phase2 gives Phase2State), finds that private
        // instance method by reflection and runs it as a coroutine. Each State value needs a
        // matching method, since GetMethod returns null when none matches.
        string methodName = state.ToString() + "State";
        System.Reflection.MethodInfo info =
            GetType().GetMethod(methodName,
                                System.Reflection.BindingFlags.NonPublic | 
                                System.Reflection.BindingFlags.Instance);
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }
    #endregion
}
