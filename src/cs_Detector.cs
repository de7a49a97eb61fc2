/*
 * Detector Script.
 * Handles Detector + objects who make contact with the Light Orb.
 * last updated: 24/09/14
 */

using UnityEngine;

/// <summary>
/// A detector whose range sets its scale. It grows open or shrinks closed when toggled, and spawns
/// pings while the light orb stays inside it.
/// </summary>
public class cs_Detector : MonoBehaviour 
{
//Shared Variables:
	public float range = 0.0f; //Range of Detector.
	public bool activate; //Detector state.
	public bool playSwirlAnim; //Detector's animation state.
	public bool mouseLocked; //Detector's modification lock.

	public GameObject ping = null; //Ping object.
	
	private float timeBetweenPings = 0.6f; //Time between pings.
	private float timeTilNextPing = 0.0f; //Current time since last detect.  
	private float speed = 2.0f; //overall speed of the detector.

	private float scaleSpeed = 0.0f; //Overall Scaling speed.
	private Vector3 originalScale;
	private float scaleThreshold = 0.0f; //Threshold for Scaling when mod is active.
	private float scaleUpThreshold = 0.0f; //Threshold for Scaling when mod is unactive.
	private float alphaValue = 0; //Current Fade state.

	// Use this for initialization
	void Start () 
	{    
		//Create a scaling syste, to modify range.
		Vector3 newScale = new Vector3(range, range, range);
		transform.localScale = newScale;

		if (transform.parent != null)
		{
			transform.position = transform.parent.position;
		}

		alphaValue = 0.25f; //Default.
		//Create a scaling system using multiple variables.
		originalScale = transform.localScale;
		transform.localScale = Vector3.zero;
		scaleSpeed = 8.0f;
		scaleThreshold = 0.5f;
		// Once the scale reaches within 0.3 units of full size, it snaps to full size, since the
		// lerp never quite arrives.
		scaleUpThreshold = originalScale.x - 0.3f;

		//LockOn values.
		mouseLocked = false;
		activate = false;
	}
	
	void checkInputs()
	{
		//if mouse button is click down, current detector is closed and isn't being modified.
		if(Input.GetMouseButtonUp(1)  && GameObject.Find("Temp_GameController").GetComponent<cs_Gamecontroller>().hiddenPause == true && mouseLocked == false )
		{
			UpdateDetector();
		}
	}

	/// <summary>
	/// Flips the active state. Calling it twice returns the detector to where it was.
	/// </summary>
	public void UpdateDetector()
	{//Called from other classes/ Intro script to modify current state.

		if (activate == false)
		{
			activate = true;
		}
		else
		{
			activate = false;
		}
	}
	void Update () 
	{
		checkInputs();
	
		if (activate)
		{
			playSwirlAnim = true;

			Vector3 newscale = transform.localScale;
			if (newscale.x < scaleUpThreshold)//If still active scale up to range.
			{
				newscale = Vector3.Lerp(transform.localScale, originalScale, Time.deltaTime * scaleSpeed);
				transform.localScale = newscale;
			}
			else
			{
				transform.localScale = originalScale;
			}

			//Sine wave to lerp the opacity of the detector.
			alphaValue = (Mathf.Sin(Time.time * (.75f)) + 1) / 6 + .25f; 
			GetComponent<SpriteRenderer>().renderer.material.color = new Color(transform.GetComponent<SpriteRenderer>().color.r, transform.GetComponent<SpriteRenderer>().color.g, transform.GetComponent<SpriteRenderer>().color.b, alphaValue);

		}
		else
		{//Close detector via scaling.

			playSwirlAnim = false;
			Vector3 newscale = transform.localScale;
			// Below half a unit the detector snaps shut to zero rather than lerping forever.
			if (newscale.x > scaleThreshold)
			{
				newscale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * scaleSpeed);
				transform.localScale = newscale;
			}
			else
			{
				transform.localScale = Vector3.zero;
			}
		}
	}

	void OnTriggerStay2D(Collider2D colliderVar)
	{
		if(activate == true)
		{
			//Target objects that has touched detector.
			if(colliderVar.gameObject.tag == "LightOrb")
			{
				// The ping timer only counts down while the orb stays inside, so the first ping is
				// instant and later ones come every 0.6 seconds.
				if (timeTilNextPing <= 0)//Creates ping.
				{
					GameObject thePing;
					var getColor = new Color (GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b);
					thePing = Instantiate(ping, colliderVar.gameObject.transform.position, colliderVar.gameObject.transform.rotation) as GameObject;
					thePing.name = "Ping";
					thePing.GetComponent<cs_DetectorPing>().SetColor(getColor);

					timeTilNextPing = timeBetweenPings;
				}
				timeTilNextPing -= Time.deltaTime;
			}
		}
	}
}
