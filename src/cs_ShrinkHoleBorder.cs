using UnityEngine;

public class cs_ShrinkHoleBorder : MonoBehaviour {

	private float cScale;

	void Start () 
	{
		// Grows toward 10 by 0.8% of the gap each frame; z stays 1.
		cScale = 10f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.localScale =  
			Vector3.Lerp(transform.localScale, new Vector3(cScale, cScale, 1), 0.008f);
	}
}
