/*
 * Shows a text label on this object beside a target. ShowText sets the text and activates the
 * label, and HideText deactivates it. TextPositioning places the label 1.5 units above the target,
 * or 1 unit below it for "Back".
 */
using UnityEngine;
using UnityEngine.UI;

public class cs_Tooltip : MonoBehaviour 
{
	GameObject tooltip;

	bool tooltipVisible;

	bool isQuit;

	public bool isNotPause;

	#region "On Awake & Start"
	void Start() 
	{
		tooltip = gameObject;
		isQuit = false;

		tooltip.SetActive(false);
	}
	#endregion

	#region "On Update"
	void Update() 
	{
	}
	#endregion

	#region "Public Functions"
	public void ShowText(string helpfulText)
	{
		tooltip.GetComponent<Text>().text = helpfulText;

		tooltip.SetActive(true);

		// Only the exact text "Back" flips placement. HideText clears the flag, so ShowText must
		// precede TextPositioning.
		if(helpfulText == "Back")
		{
			isQuit = true;
		}
	}

	public void HideText()
	{
		tooltip.SetActive(false);

		isQuit = false;
	}

	public void TextPositioning(GameObject targetGO)
	{
		float toMove;

		if(!isQuit){
			toMove = 1.5f;
		}else{
			toMove = -1f;
		}

		tooltip.GetComponent<RectTransform>().position = new Vector3(targetGO.transform.position.x, targetGO.transform.position.y + toMove);

	}
	#endregion
}
