using UnityEngine;

public class cs_autoButton : MonoBehaviour 
{
	Vector3 currentDest;
	Vector3 offsetPost;

	// Use this for initialization
	void Start () 
	{
		currentDest = transform.position;
		offsetPost = currentDest;
		// Starts 5 units below its place and slides up; Disappear sends it back down.
		offsetPost.y -= 5;
		
		transform.position = offsetPost;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = Vector3.Lerp(transform.position, currentDest, 0.1f);
	}

	public void Disappear()
	{
		currentDest = offsetPost;
	}
}
