/*
 * Start stores the GUIText's initial text and clears the label. callAutoType then retypes that
 * text one character every 0.02 seconds.
 */
using UnityEngine;
using System.Collections;

public class cs_AutoType : MonoBehaviour {
    
    string message;
    float letterPause;

	void Start () {
        message = guiText.text;
        guiText.text = string.Empty;

        letterPause = 0.02f;
	}

    public void callAutoType()
    {
        StartCoroutine("AutoTyping");
    }

    IEnumerator AutoTyping()
    {
        // Cleared so each run builds the text up from an empty label.
        guiText.text = string.Empty;
        foreach (char letter in message.ToCharArray())
        {
            guiText.text += letter;
            yield return new WaitForSeconds(letterPause);
        }
    }
}
