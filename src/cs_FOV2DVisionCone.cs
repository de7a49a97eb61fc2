using UnityEngine;

/// <summary>
/// The cat's vision cone: shows the cat's status as its colour.
/// </summary>
public class cs_FOV2DVisionCone : MonoBehaviour
{
	public enum Status
	{
		Idle,
		Suspect,
		Alert
	}

	public Status status;
	public Color idleColor = Color.green;
	public Color suspectColor = Color.yellow;
	public Color alertColor = Color.red;

	void Update()
	{
		switch (status)
		{
		case Status.Idle:
			renderer.material.color = idleColor;
			break;
		case Status.Suspect:
			renderer.material.color = suspectColor;
			break;
		case Status.Alert:
			renderer.material.color = alertColor;
			break;
		}
	}
}
