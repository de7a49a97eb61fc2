using UnityEngine;
using System.Collections;

/// <summary>
/// Main camera control: centres the camera on the character, at once or over some seconds; the
/// camera keeps its depth.
/// </summary>
public class cs_RTSCamera : MonoBehaviour
{
	Vector3 target;
	float moveTime;

	public void SetToChar(Vector3 pos, bool immediate, float seconds)
	{
		target = new Vector3(pos.x, pos.y, transform.position.z);
		moveTime = seconds;
		StopCoroutine("MoveTo");
		if (immediate)
		{
			transform.position = target;
		}
		else
		{
			StartCoroutine("MoveTo");
		}
	}

	IEnumerator MoveTo()
	{
		Vector3 start = transform.position;
		float elapsed = 0f;
		while (elapsed < moveTime)
		{
			elapsed += Time.deltaTime;
			transform.position = Vector3.Lerp(start, target, elapsed / moveTime);
			yield return 0;
		}
		transform.position = target;
	}
}
