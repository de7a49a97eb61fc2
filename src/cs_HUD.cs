/*
 * Slides a HUD panel down from 5 units above its placed position, unless a Prefb_AutoOverlay
 * object exists, in which case the panel deactivates itself. It also pulses a named cheese icon on
 * request. Each State value runs a private coroutine found by reflection. A state coroutine runs
 * until the public state field changes and then starts the coroutine for the new state. cheeseGrow
 * arms the scale animation, and Update first grows the icon, then shrinks it.
 */
using System.Collections;
using UnityEngine;

public class cs_HUD : MonoBehaviour 
{
	public bool LerpYes;
	GameObject currentCheese;
	public enum State
	{
		spawnPanel,
		idle,
		exit,
	}
	public State state;

	private Vector3 currentDest;
	private Vector3 originalPost;
	private Vector3 offsetPost;

	private Vector3 targetScale;
	private bool proceedOn;
	
	
	// Use this for initialization
	void Start () 
	{

		if(GameObject.Find("Prefb_AutoOverlay") != null)
		{
			this.gameObject.SetActive(false);
		}else
		{
			proceedOn = false;
			LerpYes = false;
			
			currentDest = this.transform.position;
			offsetPost = currentDest;
			// The starting position, 5 units above the placed spot, is also where exitState moves
			// the panel back to.
			offsetPost.y += 5;
			
			
			this.gameObject.transform.position = offsetPost;
			
			NextState();
		}
	}
	
	
	
	//our states now:
	private IEnumerator spawnPanelState()
	{
		while(state == State.spawnPanel)
		{
			// Each frame covers 10% of the remaining distance, so the panel gets close to the spot
			// without landing on it exactly, and the speed depends on the frame rate.
			this.gameObject.transform.position = 
				Vector3.Lerp(this.gameObject.transform.position, currentDest, 0.1f);
			
			yield return 0;
		}
		// Runs only after state has changed, so setting the field from outside is enough to switch
		// animations.
		NextState();
	}
	
	private IEnumerator exitState()
	{
		while(state == State.exit)
		{
			this.gameObject.transform.position = 
				Vector3.Lerp(this.gameObject.transform.position, offsetPost, 0.05f);
			
			yield return 0;
		}
		NextState();
	}
	
	
	void NextState()
	{
		string methodName = state.ToString() + "State";
		System.Reflection.MethodInfo info = GetType().GetMethod(methodName,  System.Reflection.BindingFlags.NonPublic | 
		                                                        System.Reflection.BindingFlags.Instance);
		StartCoroutine((IEnumerator) info.Invoke(this, null));
	}
	
	
	public void cheeseGrow(int numberCheese)
	{
		// For example, cheeseGrow(2) looks up "HUD-Cheese2"; proceedOn is reset so the grow phase
		// runs first.
		currentCheese = GameObject.Find("HUD-Cheese" + numberCheese);
		LerpYes = true;
		proceedOn = false;
	}


	void Update()
	{
		if(LerpYes)
		{
			if(!proceedOn)
			{
				targetScale = new Vector3(1.8f, 1.8f, 1.8f);
			}else
			{
				targetScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
			
			currentCheese.transform.localScale = Vector3.Lerp(currentCheese.transform.localScale, targetScale, 0.2f);
			
			// Only the x axis is compared. Growing from 1 toward 1.8 gives 1.16 after the first
			// frame (gap² 0.41); once the gap is under 0.2, the target switches to 0.9, and
			// reaching within 0.2 of 0.9 ends the animation.
			float gapSquared = Mathf.Pow((currentCheese.transform.localScale.x - targetScale.x),2);
			
			if(gapSquared < 0.2f * 0.2f)
			{
				if(proceedOn)
				{
					LerpYes = false;
				}
				
				proceedOn = true;
			}
		}
	}
}
