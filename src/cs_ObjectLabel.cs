using UnityEngine;

/// <summary>
/// GUIText positions use viewport space, 0 to 1 across the screen.
/// </summary>
[RequireComponent(typeof(GUIText))]
public class cs_ObjectLabel : MonoBehaviour
{	
	public Transform target;
	public Vector3 offset;
	private Camera cam;
	private Transform thisTransform;


	// Use this for initialization
	void Start () 
	{
		thisTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Places the label over the target each frame; needs a camera tagged MainCamera.
		thisTransform.position = Camera.main.WorldToViewportPoint(target.position + offset);
	}
}
