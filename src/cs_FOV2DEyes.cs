using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cat's eyes: each frame casts a fan of rays across the field of view, in the xy plane around
/// transform.right, and keeps what they hit.
/// </summary>
public class cs_FOV2DEyes : MonoBehaviour
{
	public int quality = 15;
	public float fovAngle = 90f;
	public float fovMaxDistance = 15f;
	public List<RaycastHit> hits = new List<RaycastHit>();

	void Update()
	{
		hits.Clear();
		// The rays are spread evenly from one edge of the view to the other.
		for (int i = 0; i < quality; i++)
		{
			float angle = -fovAngle / 2 + fovAngle * i / (quality - 1);
			Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * transform.right;
			RaycastHit hit;
			if (Physics.Raycast(transform.position, direction, out hit, fovMaxDistance))
			{
				hits.Add(hit);
			}
		}
	}
}
