/*
 * Turns the touched checkpoint red and sends its position to the game controller as the respawn
 * point.
 */
using UnityEngine;

public class cs_CheckPoint : MonoBehaviour 
{
	private GameObject controller;
	private static bool reset;
	private bool notActive;
	private bool isColliding;
	
	void Start()
	{
		controller = GameObject.FindWithTag("GameController");
	}	
	
	void OnTriggerEnter2D (Collider2D colliderVar) 
	{
		if (colliderVar.tag == "Player") 
		{		
			cs_Gamecontroller.checkPoint = true;			
			controller.GetComponent<cs_Gamecontroller> ().setRespawnPosition (transform.position);
			transform.GetComponent<SpriteRenderer>().color = Color.red;
			notActive = true;
			isColliding = true;
			reset = true;
		}
	}
	void OnTriggerExit2D (Collider2D colliderVar) 
	{
		if (colliderVar.tag == "Player") 
		{
			reset= false;
			isColliding=false;
		}
	}
	
	void FixedUpdate ()
	{
		
		// reset is static and shared by every checkpoint. A red checkpoint the player is not
		// touching clears notActive once another checkpoint is entered, and the next block then
		// turns it white.
		if(reset == true && notActive == true && !isColliding)
		{
			notActive=false;
		}
		
		if (reset ==true && notActive == false) 
		{
			transform.GetComponent<SpriteRenderer>().color = Color.white;
			}
	}
}
