/*
 * One waypoint: world point, facing, and path length remaining to the last waypoint.
 */
using UnityEngine;

public class RingPosition
{
	public Vector3 position;

	public Quaternion rotation;

	public float distance;
}
