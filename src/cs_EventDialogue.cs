/*
 * Types dialogue lines from cs_XMLReader into a UI Text one letter at a time, with a per-letter
 * colour and a panel image for each line. Each State value runs a private coroutine found by
 * reflection under the name value plus "State". Start picks the first state from
 * cs_Event1Trigger.firstDialogue. While the game controller's hiddenPause is set, a state
 * coroutine checks for mouse clicks each frame. A click during typing finishes the line at once; a
 * click after typing moves to the next lineID, or sets ended when the reader returns failedText.
 * AutoTyping reads the lineID, lineType and imageType set by the states and clears typing when it
 * finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class cs_EventDialogue : MonoBehaviour 
{
	private int lineID;
	public GameObject theText;
	public AudioClip beep;
	private string[] colorArray;
	/// <summary>
	/// Sentinel compared with GetLine's result to detect that no line exists for the requested ID.
	/// </summary>
	private string failedText = "failed";
	public bool typing;
	public bool ended;
	private string message;
	private float letterPause;
	private string lineType;
	private string imageType;
	public Sprite[] sprites;
	private int currentSprite;
	public GameObject PanelImage;
	
	
	public enum State 
	{
		EventPart1,
		EventPart2,
		
	}
	public State state;
	
	
	/// <summary>
	/// For example, EventPart1 resolves to EventPart1State; the NonPublic and Instance flags are
	/// what find the private coroutines, and the cast requires each one to return IEnumerator.
	/// </summary>
	public void NextState()
	{
		string methodName = state.ToString() + "State";
		System.Reflection.MethodInfo info = GetType().GetMethod (methodName,  System.Reflection.BindingFlags.NonPublic | 
		                                                         System.Reflection.BindingFlags.Instance);
		StartCoroutine((IEnumerator) info.Invoke(this, null));        
	}
	
	private void Start()
	{
		letterPause = 0.02f; //speed of text
		
		// When firstDialogue is set, the Event1 lines are skipped entirely and the Event2 lines
		// play.
		if(cs_Event1Trigger.firstDialogue)
		{
			state = State.EventPart2;
		}else
		{
			state = State.EventPart1;
		}
		
		NextState();
		
	}
	
	
	//our states now:
	private IEnumerator EventPart1State ()
	{   
		// lineType and imageType are prefixes handed to cs_XMLReader together with lineID to
		// select which entry is read.
		lineID = 1;
		lineType = "/Event1[@ID='";
		imageType = "/EventImage[@ID='";

		ended = false;
		typing = true;
		// Started by name so that StopCoroutine("AutoTyping") in EventPart2State can stop it.
		StartCoroutine("AutoTyping");
		
		while(state == State.EventPart1)
		{
			if(GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().hiddenPause)
			{
				PanelImage.SetActive(true);

				if( Input.GetMouseButtonUp(0) && typing)
				{
					// With a zero pause, AutoTyping's wait loop never yields and no beep plays, so
					// the rest of the line appears within the same frame.
					letterPause = 0f; //skip the text
					typing = false;
				}
				else if( Input.GetMouseButtonUp(0) && !typing)
				{
					lineID += 1;
					// The line is fetched here only to test that it exists; AutoTyping reads it
					// again. Changing state ends this loop on its next check, but that alone does
					// not start EventPart2State, which runs only through NextState.
					if(cs_XMLReader.Instance.GetLine(Application.loadedLevelName, lineType, lineID) == failedText)
					{
						state = State.EventPart2;
						ended = true;
					}else
					{
						PanelImage.SetActive(false);
						typing = true;
						StartCoroutine("AutoTyping");
					}
				}
				
			}else
			{
				// Deactivating the GameObject also stops this object's running coroutines.
				this.gameObject.SetActive(false);
			}
			// Yielding 0 resumes the loop on the next frame.
			yield return 0;
		}
	}
	
	
	//our states now:
	private IEnumerator EventPart2State ()
	{   
		ended = false;
		// Stops any line still being typed from the Event1 sequence before lineID is reset.
		StopCoroutine("AutoTyping");
		lineID = 1;
		lineType = "/Event2[@ID='";
		imageType = string.Empty;
		typing = true;
		StartCoroutine("AutoTyping");
		
		while (state == State.EventPart2)
		{
			if(GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().hiddenPause)
			{
				PanelImage.SetActive(true);

				if( Input.GetMouseButtonUp(0) && typing)
				{
					letterPause = 0f; //skip the text
					typing = false;
				}
				else if( Input.GetMouseButtonUp(0) && !typing)
				{
					lineID += 1;
					if(cs_XMLReader.Instance.GetLine(Application.loadedLevelName, lineType, lineID) == failedText)
					{
						state = State.EventPart2;
						ended = true;
					}else
					{
						typing = true;
						StartCoroutine("AutoTyping");
					}
				}
				
			}else
			{
				// Unlike EventPart1State, this state stays active when not paused and only hides
				// the panel image.
				PanelImage.SetActive(false);

			}
			yield return 0;
		}
	}
	
	
	private IEnumerator AutoTyping()
	{
		// Resetting the pause here means a click-to-skip affects only the line that was typing.
		letterPause = 0.02f;
		theText.GetComponent<Text>().supportRichText = true;
		theText.GetComponent<Text>().text = string.Empty;
		message = string.Empty;
		message = cs_XMLReader.Instance.GetLine(Application.loadedLevelName, lineType, lineID);
		colorArray = cs_XMLReader.Instance.GetLineColor(Application.loadedLevelName, lineType, lineID);
		// Only values 0 to 2 change the panel sprite; any other value leaves the previous sprite
		// in place.
		currentSprite = cs_XMLReader.Instance.GetImage(Application.loadedLevelName, imageType, lineID);

		int i = 0;


		switch(currentSprite)
		{
		case 0:
			PanelImage.GetComponent<Image>().sprite = sprites[0];
				break;
		case 1:
			PanelImage.GetComponent<Image>().sprite = sprites[1];
				break;
		case 2:
			PanelImage.GetComponent<Image>().sprite = sprites[2];
				break;
		}


		// Each letter gets its own tag pair: for "Hi" with colours {"red","white"} the text
		// becomes "<color=red>H</color><color=white>i</color>".
		foreach (char letter in message.ToCharArray())
		{
			//COLORS
			switch(colorArray[i])
			{
			case "white":
				theText.GetComponent<Text>().text += "<color=white>";
				break;
			case "red":
				theText.GetComponent<Text>().text += "<color=red>";
				break;
			case "yellow":
				theText.GetComponent<Text>().text += "<color=yellow>";
				break;
			case "green":
				theText.GetComponent<Text>().text += "<color=green>";
				break;
			case "cyan":
				theText.GetComponent<Text>().text += "<color=cyan>";
				break;
			}

			
			if(letterPause != 0)
			{
				// The beep plays for each letter, except when the line is being skipped.
				cs_AudioManager.Instance.Play(beep, cs_AudioManager.SFXVol * 0.25f);
			}
			
			theText.GetComponent<Text>().text += letter + "</color>";
			float counter = 0;
			
			// At 0.02 s per letter and about 60 fps (about 0.0167 s per frame), counter reaches
			// 0.033 after two yields, so each letter takes two frames.
			while (counter < letterPause)
			{
				counter += Time.deltaTime;
				yield return 0;
			}

			i ++;
		}
		// Clearing typing lets the next click advance to the following line.
		typing = false;
	}
}
