/*
 * Plays the end-game text. Start sets state to Ending, and NextState launches EndingState, which
 * types the level's "/Ending" entries from cs_XMLReader one by one. A left-click release finishes
 * the line being typed or moves to the next ID. ended is set once the reader returns "failed".
 * Each letter gets its own colour tag and a quiet beep.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class cs_EndGameDialogue : MonoBehaviour {

    //************public**************//
    public enum State{Ending}

    int lineID;//line to call
    private string failedText = "failed";

    public bool typing;
    public GameObject theText;
    public GameObject PanelImage;
    public bool ended;
    public AudioClip beep;
    public State state;

    //************private*************//
    string message;
    float letterPause;
    string[] colorArray;
    string lineType;
    string imageType;
    
	// Use this for initialization
	void Start ()
    {
        state = State.Ending;
        NextState();
	}

    IEnumerator EndingState()
    {
        lineID = 1;
        lineType = "/Ending[@ID='";

        typing = true;
        StartCoroutine("AutoTyping");

        // Polls input once per frame while state is Ending; setting ended does not leave this
        // loop.
        while (state == State.Ending)
        {
            this.transform.gameObject.SetActive(true);
           
            if (Input.GetMouseButtonUp(0) && typing == true)
            {
                letterPause = 0.0f;
                typing = false;
            }
            else if (Input.GetMouseButtonUp(0) && typing == false)
            {
                lineID++;

                // Every click after the last entry checks a further ID and sets ended again.
                if (cs_Singleton<cs_XMLReader>.Instance.GetLine(Application.loadedLevelName, lineType, lineID) == failedText)
                {
                    ended = true;
                }
                else
                {
                    typing = true;
                    StartCoroutine("AutoTyping");
                }
                
            }
            
            yield return 0;
        }
    }

    IEnumerator AutoTyping()
    {
        // Reset for each line, since a click sets it to zero to finish the previous line at once.
        letterPause = 0.02f;
        theText.GetComponent<Text>().supportRichText = true;
        theText.GetComponent<Text>().text = string.Empty;

        message = string.Empty;
        message = cs_Singleton<cs_XMLReader>.Instance.GetLine(Application.loadedLevelName, lineType, lineID);
        colorArray = cs_Singleton<cs_XMLReader>.Instance.GetLineColor(Application.loadedLevelName, lineType, lineID);

        int i = 0;
        foreach (char letter in message.ToCharArray())
        {
            // Indexed in step with message's characters, so colorArray needs at least one entry
            // per character.
            switch (colorArray[i])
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

            if (letterPause != 0.0f)
            {
                cs_Singleton<cs_AudioManager>.Instance.Play(beep, cs_AudioManager.SFXVol * 0.25f);
            }

            theText.GetComponent<Text>().text += letter + "</color>";
            float counter = 0f;//wait per letter
            while (counter < letterPause)
            {
                counter += Time.deltaTime;
                yield return 0;
            }
            i++;
        }

        typing = false;
    }

    public void NextState()
    {
        // For State.Ending this builds "EndingState" and finds that private instance method by
        // reflection. The IEnumerator it returns is then run as a coroutine.
        string methodName = state.ToString() + "State";
    
        System.Reflection.MethodInfo info =
            GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic| System.Reflection.BindingFlags.Instance);
 
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }
}
