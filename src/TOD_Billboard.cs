/*
 * Holds a billboard's placement as altitude, azimuth, distance and size, plus a helper that looks
 * for a component on this object or its ancestors.
 */
using UnityEngine;

public class TOD_Billboard : MonoBehaviour
{
	/// <summary>
	/// Altitude of the billboard.
	/// </summary>
	public float Altitude = 0.0f;
	
	/// <summary>
	/// Azimuth of the billboard.
	/// </summary>
	public float Azimuth = 0.0f;
	
	/// <summary>
	/// Distance of the billboard.
	/// </summary>
	public float Distance = 1.0f;
	
	/// <summary>
	/// Size of the billboard.
	/// </summary>
	public float Size = 1.0f;

	/// <summary>
	/// Walks up from this transform and returns the first match, or null if none is found up to the
	/// root.
	/// </summary>
	T GetComponentInParents<T>() where T : Component
	{
		var p = transform;
		var c = p.GetComponent<T>();
		while (c == null && p.parent != null)
		{
			p = p.parent;
			c = p.GetComponent<T>();
		}
		return c;
	}
}
