using UnityEngine;

public class cs_LightOrb : MonoBehaviour {
	public bool autoPlay;
	public bool started;
	
	// Update is called once per frame
	void Update () {
		// The orb hides itself while the exit flag is set and shows again once it clears.
		gameObject.SetActive (!cs_Gamecontroller.exitBool);
		// The orb tracks the mouse only after the intro animation and while no dialogue is up;
		// once started is set it stops following the mouse.
		if (cs_Gamecontroller.introAnimationEnded && !cs_Gamecontroller.dialogue && !started) { //when no dialogue is shown and not yet started
			Vector3 MousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);         //get xy of mousepos
			Vector3 cheesePos = transform.position;                                          //grab transform
			cheesePos.x = MousePos.x;                                                        //change X and Y
			cheesePos.y = MousePos.y;
			// Z is forced to zero so distance checks against the player stay two-dimensional.
			cheesePos.z = 0f;                                                                //this will be fixed regardless depth
			transform.position = cheesePos;    
		}
		// Autoplay hands movement over once, and started keeps it from being called again on later
		// frames.
		if (cs_Gamecontroller.introEnded && !started && autoPlay) {
			GetComponent <cs_Autoplay>().moveCheese();
			started = true;
		}
	}
}
