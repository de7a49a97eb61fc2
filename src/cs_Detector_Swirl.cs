/*
 * Swirly handler for detector Script.
 * Handles Swirly Inner ring of the Detector.
 * last updated: 18/09/14
 */

using UnityEngine;

/// <summary>
/// The inner swirl of a detector. It copies its parent detector's colour at quarter alpha and plays
/// while the parent is active.
/// </summary>
public class cs_Detector_Swirl : MonoBehaviour 
{
//Shared Variables:
	public bool activate; //Detector state.
	private Animator anim;
	// Use this for initialization
	void Start () 
	{
		// Must sit under an object with a SpriteRenderer and a cs_Detector, since every access
		// goes through transform.parent.
		anim = GetComponent<Animator>(); //Animator 
		//Set color.
		GetComponent<SpriteRenderer>().renderer.material.color = new Color(transform.parent.GetComponent<SpriteRenderer>().color.r, transform.parent.GetComponent<SpriteRenderer>().color.g, transform.parent.GetComponent<SpriteRenderer>().color.b, 0.25f);
		//Set to detectors position.
		transform.position = transform.parent.position;

	}
	private bool GetParentAnimInfo()
	{//Return the state of the swirly.
		return transform.parent.GetComponent<cs_Detector>().playSwirlAnim;
	}

	void Update () 
	{
		//Play animation when detectors activates.
		if (transform.parent.GetComponent<cs_Detector>().activate == true)
		{
			// This flag is set but never cleared here, so it stays true after the first
			// activation.
			activate = true;
			anim.SetBool("isActive", true);
		}
		else
		{
			anim.SetBool("isActive", false);
		}
	}

}
