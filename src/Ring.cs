/*
 * Waypoint ring marker: caches its Transform in Awake, then its generator reparents it, shifts it
 * along the path or destroys it.
 */
using System;
using UnityEngine;

public class Ring : MonoBehaviour
{
	private void Awake()
	{
		this.myTransform = base.GetComponent<Transform>();
	}

	public void SetParent(Transform parent)
	{
		this.myTransform.parent = parent;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void SetPosition(RingPosition prevPosition, RingPosition position)
	{
		// Moves by the step between two path points, so any offset the ring already carries is
		// kept.
		this.myTransform.position = this.myTransform.position +( position.position - prevPosition.position);
		this.myTransform.rotation = position.rotation;
	}

	[HideInInspector]
	public Transform myTransform;
}
