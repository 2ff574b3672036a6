/*
 * Edit-mode component holding the city lights material, HDR amber and white colours and spacing;
 * Start does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CityLights : MonoBehaviour {

	public Material omnidirectionalCityLightsMat;

	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
	public Color amberColor;

	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
	public Color whiteColor;

	public float spacing = 30f;
	// Use this for initialization
	void Start () {
		
	}
	
}
