/*
 * Periodically re-renders a reflection cubemap from a camera that stays disabled between captures,
 * and feeds the sky's light level to the terrain materials. Initialize starts both repeating jobs
 * and collects the materials, and StopProcessing cancels the jobs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReflectionProbeUpdate : MonoBehaviour
{

	public TGLightManager lightManager;
	
	public Camera rendercam;
	
	public Cubemap cubemap;
	int terrainCount;
	int i;
	Material[] terrainMaterials;
	
	public Transform terrainParts;
	
	public void Initialize()
	{
		rendercam.enabled = false;
		lightManager = FindObjectOfType<TGLightManager>();
		
		UpdateCubemap();
		// The cubemap is rendered once now and then every 15 s, while the lights are refreshed
		// every 0.015 s.
		InvokeRepeating("UpdateCubemap", 15f, 15f);
		InvokeRepeating("UpdateCityLights", 0f, 0.015f);
		terrainParts = FindObjectOfType<TGGameManager>().terrainParts;
		terrainCount = terrainParts.childCount;
		
		List<Material> auxMaterials = new List<Material>();

		for (i = 0; i < terrainCount; i++)
		{
			if(terrainParts.GetChild(i).GetComponent<Renderer>() != null)
				auxMaterials.Add(terrainParts.GetChild(i).GetComponent<Renderer>().sharedMaterial);
		}
		
		terrainMaterials = auxMaterials.ToArray();
	}

	public void StopProcessing ()
	{
		CancelInvoke ("UpdateCubemap");
		CancelInvoke ("UpdateCityLights");
	}
	
	void UpdateCityLights()
	{
		for (i = 0; i < terrainMaterials.Length; i++)
		{
			// A light intensity of 0.2, for example, sets the value to 0.8.
			terrainMaterials[i].SetFloat("_DayNightTime", 1f-TOD_Sky.Instance.LightIntensity);
		}
	}
	
	void UpdateCubemap()
	{
		rendercam.enabled = true;
		rendercam.RenderToCubemap(cubemap);
		rendercam.enabled = false;
	}
}
