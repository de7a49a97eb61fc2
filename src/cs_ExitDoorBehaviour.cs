/*
 * Handles the player reaching a level exit. In normal mode it turns off the player's box collider
 * and snaps the player beside the door. It also resets the static cs_Gamecontroller state for the
 * next level, switches the HUD and the player into their exit and victory states, plays the
 * victory clip and shows the shrink hole. It saves level progress only if it is higher than the
 * stored value. With isAuto set, it instead pauses time, raises windowActive and shows the cursor.
 * The controller comes from the GameController-tagged object in Start, which must exist before any
 * trigger.
 */
using UnityEngine;

public class cs_ExitDoorBehaviour : MonoBehaviour
{
	public AudioClip victorySound;
    private GameObject controller;
	public GameObject ShrinkHole;

    private int Level;

	//cheat menu
	public bool isAuto;
	public bool windowActive;
	float timeRec;
    // Use this for initialization
    void Start() {
        controller = GameObject.FindWithTag("GameController");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Level = Application.loadedLevel;
        if (collider.gameObject.tag == "Player" && !isAuto) {
            collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            Vector3 playerPos = collider.gameObject.transform.position;
            // The vertical gap chooses the snap distance. For example, a door at y 2.0 and a
            // player at y 1.3 differ by 0.7, which is over 0.5, so the player shifts 0.7. Within
            // the -0.35 to 0.5 band the shift is 0.2. A localScale.x of -1 moves the player toward
            // +x, and any other scale moves toward -x.
            if (this.gameObject.transform.position.y - collider.gameObject.transform.position.y > 0.5f || this.gameObject.transform.position.y - collider.gameObject.transform.position.y < -0.35f)
            {
                if (collider.gameObject.transform.localScale.x == -1)
                    playerPos.x += 0.7f;
                else
                    playerPos.x += -0.7f;
            }
            else
            {
                if (collider.gameObject.transform.localScale.x == -1)
                    playerPos.x += 0.2f;
                else
                    playerPos.x += -0.2f;
            }
            // The player's height is aligned to the door's.
            playerPos.y = transform.position.y;
            collider.gameObject.transform.position = playerPos;

            controller.GetComponent<cs_Gamecontroller>().ResetBGMTime();

            cs_Gamecontroller.checkPoint = false;
            cs_Gamecontroller.char1Pos = Vector3.zero;
            Level = Level + 1;

			GameObject.Find("HUD-Panel").GetComponent<cs_HUD> ().state = cs_HUD.State.exit;

			cs_Singleton<cs_AudioManager>.Instance.Play(victorySound, cs_AudioManager.SFXVol);
			ShrinkHole.SetActive(true);
            controller.GetComponent<cs_Gamecontroller>().UpdateCheese();
            //movin on maannnnnnnn
            cs_Gamecontroller.introEnded = false;
            cs_Gamecontroller.introAnimationEnded = false;
            cs_Gamecontroller.dialogue = true;
            cs_Gamecontroller.deathCount = 0;
            cs_Gamecontroller.currentLevel = cs_Gamecontroller.currentLevel + 1;
            cs_Gamecontroller.exitBool = true;
            cs_Event1Trigger.firstDialogue = false;

            // Progress is stored as the loaded scene index minus one. It is written only when it
            // beats the stored value, so replaying an earlier level never lowers it.
            int lpLevel = Application.loadedLevel - 1;
            collider.gameObject.GetComponent<cs_Player>().state = cs_Player.State.Victory;

			if (cs_ArrayPrefs.LoadLevelProg() < lpLevel) {
				cs_ArrayPrefs.SaveLevelProg(lpLevel);
			}

        }
	    //cheat menu
		else if(collider.gameObject.tag == "Player" && isAuto)
		{
			// Zero timeScale halts physics and any scaled-time waits until it is restored.
			Time.timeScale = 0f;
			windowActive = true;
			Screen.showCursor = true;
						
		}   
    }
}
