/*
 * Shrinks toward zero by 5% of the remaining scale each frame, activates summaryLevel after 1.8 s,
 * and destroys itself after 2.4 s.
 */
using System.Collections;
using UnityEngine;

public class cs_ShrinkHole : MonoBehaviour {
	
	public GameObject summaryLevel;
	
	void Start () 
	{
		StartCoroutine("CallSummary");
		Destroy (this.gameObject, 2.4f);
	}

	
	void Update () 
	{
		transform.localScale= Vector3.Lerp(transform.localScale, Vector3.zero, 0.05f);
	}
	
	private IEnumerator CallSummary()
	{
		yield return new WaitForSeconds(1.8f);
		summaryLevel.SetActive(true);
	}
}
