using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class cs_DialoguePanel : MonoBehaviour
{
    /// <summary>
    /// Starts at 1; Start and checkLinesExist reset it to 1, and each advancing click adds one.
    /// </summary>
    int lineID;//line to call
    /// <summary>
    /// A GetLine result equal to this string is treated as there being no line for that ID.
    /// </summary>
    private string failedText = "failed";

    GameObject theText;
    public bool lineExist;
    /// <summary>
    /// True while AutoTyping is writing out a line; a click in that state zeroes letterPause
    /// instead of advancing.
    /// </summary>
    public bool typing;

    string message;
    float letterPause;
    string[] colorArray;
    public GameObject dialoguePanel;

    int currentSprite;
    public Sprite[] sprites;

    public AudioClip beep;

	// Use this for initialization
	void Start ()
    { 
        letterPause = 0.02f;
        lineID = 1;
        theText = GameObject.Find("prefb_DialogueText");

        checkLinesExist();

        if(lineExist == true)
        {
            typing = true;
            StartCoroutine("AutoTyping");
        }
	}

    // Update is called once per frame
    void Update()
    {

        if (GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().hiddenPause == true)
        {
            dialoguePanel.SetActive(true);

            if (Input.GetMouseButtonUp(0) && typing == true)
            {
                // With a zero pause the typing loop's wait never yields, so the rest of the line
                // is written within the current frame and no more beeps play.
                letterPause = 0.0f;
                typing = false;
            }
            else if (Input.GetMouseButtonUp(0) && lineExist == true && typing == false)
            {   
                lineID++;

                // Asking for an ID past the last line, or dialogue already being switched off,
                // ends dialogue instead of starting another typing run.
                if (cs_Singleton<cs_XMLReader>.Instance.GetLine(Application.loadedLevelName, "/Line[@ID='", lineID) == failedText || cs_Gamecontroller.dialogue == false)
                {
                    cs_Gamecontroller.dialogue = false;
                }
                else
                {
                    typing = true;
                    StartCoroutine("AutoTyping");
                }
            } 
            
        }
        else
        {
            dialoguePanel.SetActive(false);
        }
    }

    IEnumerator AutoTyping()
    {
        letterPause = 0.02f;
        theText.GetComponent<Text>().supportRichText = true;
        theText.GetComponent<Text>().text = string.Empty;

        message = string.Empty;
        message = cs_Singleton<cs_XMLReader>.Instance.GetLine(Application.loadedLevelName, "/Line[@ID='", lineID);
        colorArray = cs_Singleton<cs_XMLReader>.Instance.GetLineColor(Application.loadedLevelName, "/Line[@ID='", lineID);
        currentSprite = cs_Singleton<cs_XMLReader>.Instance.GetImage(Application.loadedLevelName, "/Image[@ID='", lineID);
      
        int i = 0;

        // Only image IDs 0 to 2 change the sprite; any other value keeps the previous one.
        switch (currentSprite)
        {
            case 0:
                dialoguePanel.GetComponent<Image>().sprite = sprites[0];
                break;

            case 1:
                dialoguePanel.GetComponent<Image>().sprite = sprites[1];
                break;

            case 2:
                dialoguePanel.GetComponent<Image>().sprite = sprites[2];
                break;
        }


        foreach (char letter in message.ToCharArray())
        { 
            // colorArray holds one colour name per character of message. An unknown name adds no
            // opening tag, but the closing tag below is still appended.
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

            if(letterPause != 0.0f)
            {
                cs_Singleton<cs_AudioManager>.Instance.Play(beep, cs_AudioManager.SFXVol * 0.25f);
            }

            theText.GetComponent<Text>().text += letter + "</color>";

            float counter = 0f;//wait per letter
            // Waits letterPause seconds by summing frame times, yielding one frame per pass; with
            // letterPause 0 it does not yield at all.
            while (counter < letterPause)
            {
                counter += Time.deltaTime;
                yield return 0;
            }
            i++;
        }
        typing = false;
    }

    public void SkipAll()
    {
        cs_Gamecontroller.dialogue = false;
    }

    public bool checkLinesExist()
    {
        lineID = 1;
        if (cs_Singleton<cs_XMLReader>.Instance.GetLine(Application.loadedLevelName, "/Line[@ID='", lineID) == failedText || cs_Gamecontroller.dialogue == false)
        {
            lineExist = false;
            return lineExist;
        }
        else
        {
            lineExist = true;
            return lineExist;
        }
    }

}
