/*
 * Runs the end-of-level results screen as a chain of coroutines. Start gathers the time, the
 * collected cheeses and the panels, then hides and offsets the panels before calling NextState.
 * NextState looks up the method named after state and starts it. Each coroutine loops while its
 * state holds, sets the next state and calls NextState again. The order is panel slide-in, then
 * spawnCheese, spawnBar and spawnText once for the time watch and once for each of three cheeses,
 * 25 progress per scored item, then perfect at 100, idle and the buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;

public class cs_StatusScript : MonoBehaviour 
{
	public State state;

	/// <summary>
	/// Per-frame Lerp fraction for image alpha: fadeValue reaches 1 − 0.85^n, about 0.998 after the
	/// 39 frames the panel takes to arrive.
	/// </summary>
	float fadeInSpeed = 0.15f;
	float fadeValue;

	GameObject gameController;
	bool[] cheeseArray; 
	GameObject cheesePanel;
	GameObject completionPanel;
	Vector3 cheeseCurrentDest;
	Vector3 cheeseOffsetPost;
	Vector3 compCurrentDest;
	Vector3 compOffsetPost;

	int currentPos;
	int numberOfCheese;

	int progress;
	Slider progSlider;

	GameObject crossItem;
	GameObject tickItem;
	GameObject finalText;

	float timeRec;
	int timeSave;

	GameObject timeWatch;

	GameObject targetObject;
	Vector3 targetScale;

	bool proceedOn;

	public GameObject firework;
	public GameObject perfPanel;

	public GameObject buttonsPanel;

	public GameObject cheeseLack;

    public AudioClip panelSFX;
    public AudioClip applauseSFX;
    public AudioClip popSFX;
    public AudioClip tingSFX;
    public AudioClip fireworkSFX;

    bool allowedLevel;
    int reqCheese, totalCheese;
#region "On Awake & Start"
	public enum State
	{
		spawnPanel,
		showTime,
		spawnCheese,
		shakePanel,
		spawnBar,
		spawnText,
		spawnButtons,
		idle,
		perfect
	}

	void Start() 
	{
		totalCheese = cs_ArrayPrefs.LoadInfoCollected("totalCheese");
		allowedLevel = true;

		Screen.showCursor = true;	

		gameController = GameObject.Find("Temp_GameController");
		cheeseArray = new bool[3];

		// saveCheese is read at indices 0 to 2 as currentPos advances, so it needs at least three
		// entries; a true entry scores that cheese.
		cheeseArray = gameController.GetComponent<cs_Gamecontroller>().saveCheese;

		cheesePanel = GameObject.Find("CheesePanel");
		completionPanel = GameObject.Find("Completion panel");

		// A positive currentTime earns the time item; zero or less scores nothing for it.
		timeRec = GameObject.Find("HUD-Panel").GetComponent<cs_hudText>().currentTime;
		timeWatch = GameObject.Find("TimeWatch");

		progSlider = GameObject.Find("Progress-Slider").GetComponent<Slider>();

		finalText = GameObject.Find("final-text");

		cheesePanel.SetActive(false);
		completionPanel.SetActive(false);

		cheeseCurrentDest = cheesePanel.transform.position;

		cheeseOffsetPost = cheeseCurrentDest;
		// Panels start 30 units off their scene positions, the cheese panel above and the
		// completion panel below, and spawnPanelState slides them back.
		cheeseOffsetPost.y += 30f;
		cheesePanel.transform.position = cheeseOffsetPost;

		compCurrentDest = completionPanel.transform.position;
		compOffsetPost = compCurrentDest;
		compOffsetPost.y -= 30f;
		completionPanel.transform.position = compOffsetPost;

		fadeValue = 0f;
		foreach(Transform child in transform)
		{
			if(child.GetComponent<Image>() != null)
			{
				child.GetComponent<Image>().color = new Color(child.GetComponent<Image>().color.r, child.GetComponent<Image>().color.g, child.GetComponent<Image>().color.b, 0f);
			}
		}

		// -1 is the time watch, 0 to 2 are the cheeses, and 3 means all four items are done.
		currentPos = - 1;
		progress = 0;

		NextState();
	}
	#endregion

	#region "On Update"
IEnumerator spawnPanelState()
	{

		cheesePanel.SetActive(true);
		completionPanel.SetActive(true);

		while(state == State.spawnPanel)
		{
			// Alpha and both panels ease in each frame. The loop ends when the cheese panel is
			// within 0.5 units in y, about 39 frames from the 30-unit offset (30 × 0.9^39 ≈ 0.49).
			fadeValue = Mathf.Lerp(fadeValue, 1f, fadeInSpeed);

			foreach(Transform child in transform)
			{
				if(child.GetComponent<Image>() != null)
				{
					child.GetComponent<Image>().color = new Color(child.GetComponent<Image>().color.r, child.GetComponent<Image>().color.g, child.GetComponent<Image>().color.b, fadeValue);
				}
			}

			cheesePanel.transform.position = Vector3.Lerp(cheesePanel.transform.position, cheeseCurrentDest, 0.1f);
			completionPanel.transform.position = Vector3.Lerp(completionPanel.transform.position, compCurrentDest, 0.1f);

			if(CheckDist(cheeseCurrentDest, cheesePanel, false) == true)
			{
				state = State.spawnCheese;
			}

			yield return 0;
		}

		NextState();
	}



IEnumerator spawnCheeseState()
	{
		proceedOn = false;
		bool phaseOne = true;
		bool firstHit = false;

		while(state == State.spawnCheese)
		{
			// firstHit makes the item choice run once per entry; later frames only animate the
			// chosen target.
			if(firstHit == false)
			{
				if(currentPos == -1)
				{
					// The watch is always animated, but only a positive time adds 25 progress and
					// sets timeSave to 1. Otherwise the watch is reset to scale 1, turned black,
					// and timeSave is 0.
					if(timeRec <= 0)
					{
						timeSave = 0;
						timeWatch.transform.localScale = new Vector3(1, 1, 1);
						timeWatch.GetComponent<Image>().color = Color.black;
						targetObject = timeWatch;

					}
					else
					{
						timeSave = 1;
						progress += 25;
						targetObject = timeWatch;
					}


					proceedOn = true;
				}
				else
				{
					// A missing cheese gets no animation: the position advances, and spawnBar has
					// nothing to add, so it hands to spawnText on the next frame.
					if(cheeseArray[currentPos] == true)
					{
						proceedOn = true;

						progress += 25;

						targetObject = GameObject.Find("Cheese" + (currentPos + 1));
					}
					else
					{
						currentPos += 1;
						state = State.spawnBar;
					}	
				}

				firstHit = true;
			}

			// Grow toward 1.8, play the pop, then shrink to 0.6. From scale 1 the 0.8 gap shrinks
			// 10% a frame and passes after 5 frames (gap 0.47, squared 0.22).
			if(phaseOne == true && proceedOn == true)
			{
				targetScale = new Vector3(1.8f, 1.8f, 1.8f);
				targetObject.transform.localScale = Vector3.Lerp(targetObject.transform.localScale, targetScale, 0.1f);
				if(CheckDist(targetScale, targetObject, true) == true) 
				{
					phaseOne = false;
					cs_AudioManager.Instance.Play(popSFX, cs_AudioManager.SFXVol);
				}
			}
			else if(phaseOne == false && proceedOn == true)
			{
				targetScale = new Vector3(0.6f, 0.6f, 0.6f);
				targetObject.transform.localScale = Vector3.Lerp(targetObject.transform.localScale, targetScale, 0.1f);
				if(CheckDist(targetScale, targetObject, true) == true)
				{
					numberOfCheese++;

					currentPos += 1;

					phaseOne = true;
					state = State.spawnBar;
				}
			}		

			yield return 0;
		}

		NextState();
	}


	IEnumerator spawnBarState()
	{
		while(state == State.spawnBar)
		{
			// One unit per frame until value equals progress, so 25 to 50 takes 25 frames. The
			// slider's maximum must reach progress, or the values never match.
			if(progSlider.value == progress)
			{
				state = State.spawnText;
			}
			else
			{
				progSlider.value += 1;
			}

			yield return 0;
		}

		NextState();
	}


	IEnumerator spawnTextState()
	{
		string textProg = string.Empty; 

		switch(progress)
		{
			case 0:
					textProg = "Try Harder!";
					break;

			case 25:
					textProg = "Good Job!";
					break;

			case 50:
					textProg = "Great!";
					break;

			case 75:
					textProg = "Excellent!";
					break;

			case 100:

					break;

		}

		// By default the next item is scored. At currentPos 3 the chain goes to idle instead. 100,
		// reachable only when all four items score, overrides both with perfect.
		state = State.spawnCheese;

		if(currentPos == 3)
		{
			state = State.idle;
		}

		if(progress == 100)
		{
			timeSave = 2;
			state = State.perfect;
		}

		finalText.GetComponent<Text>().text = textProg;
		// StartCoroutine runs the next state's coroutine up to its first yield before this one
		// yields.
		NextState();

		yield return 0;
	}


	//Because Perfect Level
	IEnumerator perfectState()
	{
        cs_AudioManager.Instance.Play(applauseSFX, cs_AudioManager.SFXVol);

		perfPanel.SetActive(true);
		// WaitForSeconds counts scaled time, so these pauses only elapse while Time.timeScale is
		// above zero.
		yield return new WaitForSeconds(1f);
        cs_AudioManager.Instance.Play(tingSFX, cs_AudioManager.SFXVol);
		timeWatch.GetComponent<Image>().color = Color.yellow;
		timeWatch.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds(0.5f);
        cs_AudioManager.Instance.Play(fireworkSFX, cs_AudioManager.SFXVol);

		firework.SetActive(true);

		state = State.idle;
		NextState();

		yield return 0;
	}

	IEnumerator spawnButtonsState()
	{
		buttonsPanel.SetActive(true);

		yield return 0;
	}

	IEnumerator idleState()
	{
		gameController.GetComponent<cs_Gamecontroller>().UpdateTime(timeSave);

		// Finishing sn_Stage14 or sn_Stage29 while totalCheese, as loaded at Start, is under the
		// limit blocks nextLevel and stores the count its message shows.
		state  = State.spawnButtons;

		//14th level requires 33 cheeses.
		if(Application.loadedLevelName == "sn_Stage14" && totalCheese < 33)
		{
			allowedLevel = false;
			reqCheese = 33;
		}

		//29th level requires 69 cheeses.
		if(Application.loadedLevelName == "sn_Stage29" && totalCheese < 69)
		{
			allowedLevel = false;
			reqCheese = 69;
		}

		NextState();

		yield return 0;
	}

	#endregion

	#region "Public Functions"
	void NextState()
	{
		// spawnBar runs spawnBarState. Any assigned State member needs a private instance
		// IEnumerator method named member plus State, or GetMethod returns null and Invoke throws.
		string methodName = state.ToString() + "State";
		System.Reflection.MethodInfo stateMethod = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);

		StartCoroutine((IEnumerator)stateMethod.Invoke(this, null));
	}

	bool timePause(float timeTarget)
	{
		float timeDiff = (Time.deltaTime - timeTarget);

		if(timeDiff < timeTarget)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
                    
	/// <summary>
	/// Checks one axis: localScale x when isScale is true, otherwise position y. A squared gap
	/// under 0.25 means within 0.5; for example, 1.35 against 1.8 gives 0.2025 and passes.
	/// </summary>
	bool CheckDist(Vector3 dest, GameObject item, bool isScale)
	{
		float posDif = 0f;
		float curDis = 0f;

		if(isScale == true)
		{
			posDif = (dest.x - item.transform.localScale.x);
		}
		else
		{
			posDif = (item.transform.position.y - dest.y);
		}

		curDis = posDif * posDif;


		if(curDis < 0.25f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
                   
	/// <summary>
	/// When the cheese gate blocks, it shows the shortage panel with the required and current
	/// counts. Otherwise it resets the statics and time, then loads the next build index, or
	/// sn_EndGame after sn_Stage30.
	/// </summary>
	public void nextLevel()
	{
		if(allowedLevel == true)
		{
			resetStats();

			Time.timeScale = 1;
			if(Application.loadedLevelName != "sn_Stage30")
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			else if(Application.loadedLevelName == "sn_Stage30")
			{
				Application.LoadLevel("sn_EndGame");
			}
			else
			{
				Application.LoadLevel("sn_MainMenu");
			}
		}
		else
		{
			cheeseLack.SetActive(true);
			GameObject.Find("LackCheeseText").GetComponent<Text>().text = "Not enough cheese! \nNext Level requires " + reqCheese + " cheese.\nCurrent number of cheese: " + totalCheese + " .\n";
		}
	}

	public void resetStats()
	{
		// Reset all other state related variables.
		cs_Gamecontroller.introEnded = false;
		cs_Gamecontroller.dialogue = true;
		cs_Event1Trigger.firstDialogue= false;
		cs_Gamecontroller.deathCount = 0;
		cs_Gamecontroller.introAnimationEnded = false;
		cs_Gamecontroller.exitBool = true;
	}

	public void resetLevel()
	{
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void backToMainMenu(){
		// The next PlayBGM then passes 0 instead of a saved position.
		cs_MenuFunctions.bgmTime = 0f;
		Time.timeScale = 1;
		Application.LoadLevel("sn_LevelSel");

	}
	#endregion
}
