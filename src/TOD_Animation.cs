/*
 * Each frame, the wind moves a wrapped three-component cloud offset. The offset starts at random
 * values, and its v part rises at a fixed slow rate while u and w slide against the wind direction
 * scaled by WindSpeed. The wrapped v also turns the sky's billboard transform. A TOD_Sky must be
 * on the same object when Start runs.
 */
using UnityEngine;

/// <summary>
/// Animate time of day features.
/// </summary>
public class TOD_Animation : MonoBehaviour
{
	/// <summary>
	/// Speed of the wind that is acting on the clouds.
	/// </summary>
	[Tooltip("Speed of the wind that is acting on the clouds.")]
	public float WindSpeed = 1.0f;
	
	/// <summary>
	/// Wind direction in degrees.
	/// </summary>
	[Tooltip("Wind direction in degrees.")]
	public float WindDegrees = 0.0f;
	private TOD_Sky sky;
	
	/// <summary>
	/// Cloud shadow offset in UV space calculated from this object transform.
	/// </summary>
	public Vector3 OffsetUV
	{
		get
		{
			// 10,000 world units make one UV unit, and undoing the yaw expresses the offset along
			// the object's own heading.
			Vector3 uv = transform.position * 0.0001f;
			Quaternion inv = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0);
			return inv * uv;
		}
	}
	
	/// <summary>
	/// Current cloud UV position.
	/// </summary>
	public Vector3 CloudUV { get; set; }
	
	protected void Start ()
	{
		sky = GetComponent<TOD_Sky>();
		// start random :)
		CloudUV = new Vector3(Random.value, Random.value, Random.value);
	}
	
	protected void Update ()
	{
		// wind dir
		float windx = Mathf.Sin(WindDegrees * Mathf.Deg2Rad);
		float windz = Mathf.Cos(WindDegrees * Mathf.Deg2Rad);
		
		// constant stuff
		float k = 0.001f * Time.deltaTime;
		float s = WindSpeed * k;
		
		float u = CloudUV.x;
		float v = CloudUV.y;
		float w = CloudUV.z;
		
		// upwards movement
		v += k * 0.1f;
		
		// sliding movement
		u -= s * windx;
		w -= s * windz;
		
		// wrap uv back to [0, 1]
		u -= Mathf.Floor(u);
		v -= Mathf.Floor(v);
		w -= Mathf.Floor(w);
		
		// write back values
		CloudUV = new Vector3(u, v, w);
		
		// apply a slow rotation to the billboard foliage
		sky.Components.BillboardTransform.localRotation = Quaternion.Euler(0.0f, v * 360.0f, 0.0f);
	}
}
