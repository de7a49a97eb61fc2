/*
 * Runs the end screen as a chain of coroutines. The sprite fades from black to white, then a
 * dialogue panel shows until it reports ended, then the sprite fades back to black and the Credits
 * level loads. Escape skips ahead from either of the first two stages.
 */
using UnityEngine;
using System.Collections;

public class cs_EndGame : MonoBehaviour 
{
	public GameObject DialoguePanel;
	public enum State
	{
		LerpImage,
		DialogueOn,
		Closing
	};
	public State state;
	public AudioClip bgm;

	void Start ()
	{
		transform.GetComponent <SpriteRenderer> ().color = Color.black;
		state = State.LerpImage;
		NextState ();
		cs_AudioManager.Instance.PlayMusic(bgm, cs_AudioManager.BGMVol, 0f);
	}
	
	IEnumerator LerpImageState ()
	{
		while (state == State.LerpImage) {
			// Each frame closes the fraction deltaTime/0.5 of the remaining gap, about 3% at 60
			// fps, so the fade eases out. The 0.95 check snaps it to pure white.
			transform.GetComponent <SpriteRenderer> ().color = Color.Lerp (transform.GetComponent <SpriteRenderer> ().color, Color.white, Time.deltaTime / 0.5f);
			if (transform.GetComponent <SpriteRenderer> ().color.r > 0.95f) {
				transform.GetComponent <SpriteRenderer> ().color = Color.white;
				state = State.DialogueOn;
			}
			if(Input.GetKeyUp(KeyCode.Escape))
				state = State.Closing;

			yield return 0;
		}
		NextState ();
	}
	
	IEnumerator DialogueOnState ()
	{
		DialoguePanel.SetActive (true);
		while (state == State.DialogueOn) {
			if (DialoguePanel.GetComponent<cs_EndGameDialogue>().ended || Input.GetKeyUp(KeyCode.Escape))
			{
				DialoguePanel.SetActive (false);
				state = State.Closing;
			}
			yield return 0;
		}

		NextState ();
	}
	IEnumerator ClosingState ()
	{
		while (state == State.Closing) {
			transform.GetComponent <SpriteRenderer> ().color = Color.Lerp (transform.GetComponent <SpriteRenderer> ().color, Color.black, Time.deltaTime / 1f);
			if (transform.GetComponent <SpriteRenderer> ().color.r < 0.05f) {
				transform.GetComponent <SpriteRenderer> ().color = Color.black;
				// ClosingState never calls NextState; loading Credits ends the chain.
				Application.LoadLevel ("Credits");
			}
			yield return 0;
		}
	}
	
	public void NextState ()
	{
		// The coroutine is found by name, so each State value needs a private instance method
		// named after it plus State. For example, LerpImage starts LerpImageState.
		string methodName = state.ToString () + "State";
		System.Reflection.MethodInfo info = GetType ().GetMethod (methodName,System.Reflection.BindingFlags.NonPublic | 
			System.Reflection.BindingFlags.Instance);
		StartCoroutine ((IEnumerator)info.Invoke (this, null));
	}
	
}
