using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks the light orb along a path in replay scenes, from the path's first point, each leg at the
/// speed the path gives for it.
/// </summary>
public class cs_Autoplay : MonoBehaviour
{
	public cs_PathDefinition path;
	public float maxDistanceToGoal = .1f;

	private IEnumerator<Transform> _currentPoint;

	public void moveCheese()
	{
		_currentPoint = path.GetEventPath();
		_currentPoint.MoveNext();
		if (_currentPoint.Current == null)
		{
			return;
		}
		transform.position = _currentPoint.Current.position;
		// The second step sets currentSpeed for the leg that starts at the first point.
		_currentPoint.MoveNext();
	}

	void Update()
	{
		if (_currentPoint == null || _currentPoint.Current == null)
		{
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, _currentPoint.Current.position, Time.deltaTime * path.currentSpeed);

		if ((transform.position - _currentPoint.Current.position).sqrMagnitude < maxDistanceToGoal * maxDistanceToGoal)
		{
			_currentPoint.MoveNext();
		}
	}
}
