// Stand-in for the Time of Day plug-in: the inspector range attribute, storing its bounds.
using UnityEngine;

public class TOD_RangeAttribute : PropertyAttribute
{
	public float min;
	public float max;

	public TOD_RangeAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
