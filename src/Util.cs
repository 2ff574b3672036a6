using UnityEngine;

public class Util
{
	/// <summary>
	/// World centre of a quad: the mean of its mesh vertices in world space.
	/// </summary>
	public static Vector3 GetQuadMiddle(GameObject quad)
	{
		Transform quadTransform = quad.transform;
		Vector3[] vertices = quad.GetComponent<MeshFilter>().sharedMesh.vertices;
		Vector3 sum = Vector3.zero;
		for (int i = 0; i < vertices.Length; i++)
		{
			sum += quadTransform.TransformPoint(vertices[i]);
		}
		return sum / vertices.Length;
	}
}
