/*
 * Two inspector attributes, each storing one float bound, a minimum or a maximum, for the field it
 * marks.
 */
using UnityEngine;

/// <summary>
/// Specify minimum value in inspector.
/// </summary>
public class TOD_MinAttribute : PropertyAttribute
{
	public float min;
	
	public TOD_MinAttribute(float min)
	{
		this.min = min;
	}
}

/// <summary>
/// Specify maximum value in inspector.
/// </summary>
public class TOD_MaxAttribute : PropertyAttribute
{
	public float max;
	
	public TOD_MaxAttribute(float max)
	{
		this.max = max;
	}
}
