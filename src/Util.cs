using UnityEngine;

public class Util
{
	/// <summary>
	/// World centre of a quad: the centre of its renderer's world bounds, which for a flat quad is
	/// the middle of its four corners.
	/// </summary>
	public static Vector3 GetQuadMiddle(GameObject quad)
	{
		return quad.GetComponent<Renderer>().bounds.center;
	}
}
