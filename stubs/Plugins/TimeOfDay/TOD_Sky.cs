// Stand-in for the Time of Day plug-in: the sky keeps its cycle, reports day from 6 to 18 h and a light level, and draws nothing.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
	public static TOD_Sky Instance { get; private set; }

	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
	public TOD_Components Components = new TOD_Components();
	public TOD_LightParameters Light = new TOD_LightParameters();
	public TOD_AmbientParameters Ambient = new TOD_AmbientParameters();

	public bool IsDay { get { return Cycle.Hour >= 6f && Cycle.Hour < 18f; } }
	public bool IsNight { get { return !IsDay; } }
	public float LightIntensity { get { return IsDay ? 1f : 0f; } }

	protected void Awake ()
	{
		Instance = this;
		if (Components.BillboardTransform == null)
		{
			Components.BillboardTransform = new GameObject("Billboards").transform;
			Components.BillboardTransform.parent = transform;
		}
	}

	protected void OnEnable ()
	{
		Instance = this;
	}

	protected void OnDisable ()
	{
		if (Instance == this) Instance = null;
	}

	// The parameter file is accepted but not applied.
	public void LoadParameters (string xml)
	{
	}
}

[System.Serializable]
public class TOD_Components
{
	public Transform BillboardTransform;
}

[System.Serializable]
public class TOD_LightParameters
{
	public float UpdateInterval = 0f;
}

[System.Serializable]
public class TOD_AmbientParameters
{
	public float UpdateInterval = 1f;
}
