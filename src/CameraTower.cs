/*
 * Tower view. enable places the camera 200 units forward and 100 units right of the aircraft at
 * altimeterCorrection + 50, parents it to the terrain and narrows the field of view. LateUpdate
 * keeps the camera aimed at the aircraft. disable restores the parent, the field of view and the
 * copy camera's far-plane percent.
 */
using UnityEngine;

public class CameraTower : AircraftCamera {

	private TGPlaneControl planeControl;
	private bool isEnableTower;
	private float bkpFieldOfView;
	private Transform oldParent;

	private CameraCopyFromParent cameraCopy;
	private TerrainScript terrainScript;
	private GameCamera gameCamera;
	private float bkpPercent;
	
	public override void init() {
		if (alreadyInited()) return;
		planeControl = FindObjectOfType<TGPlaneControl>();
		TGSmoothLookAt oldScript = GetComponent<TGSmoothLookAt>();
		if(oldScript != null) {
			// Removing any TGSmoothLookAt leaves LateUpdate as the one place that aims this
			// camera.
			Destroy(oldScript);
		}
	}
	
	void LateUpdate () {
		if (isEnableTower)
			transform.LookAt(planeControl.transform);
	}
	
	public override void enable() {
		if (planeControl == null) return;
		
		gameCamera = FindObjectOfType<GameCamera>();
		bkpFieldOfView = gameCamera.standartFieldOfView;
		gameCamera.standartFieldOfView = 10;

		transform.position = planeControl.transform.position;
		transform.position += Vector3.forward * 200;
		transform.position += Vector3.right * 100;
		transform.position = new Vector3(transform.position.x, TGPlaneControl.altimeterCorrection+50, transform.position.z);
		
		isEnableTower = true;
		
		if (terrainScript == null)
			terrainScript = FindObjectOfType<TerrainScript>();
		
		oldParent = transform.parent;
		// Parenting to the terrain makes the camera move with it when AirplaneController shifts
		// the terrain, so it keeps its place relative to the ground.
		transform.parent = terrainScript.transform;
		
		
		if (cameraCopy == null) {
			Camera[] arrCam = GetComponentsInChildren<Camera>();
			for(int i=0; i<arrCam.Length; i++) {
				if(arrCam[i].name.IndexOf("Main Camera (3)") >= 0) {
					cameraCopy = arrCam[i].GetComponent<CameraCopyFromParent>();
				}
			}
		}
		
		if (cameraCopy != null) {
			bkpPercent = cameraCopy.percent;
			// A percent of 1 gives the child camera the game camera's full far plane, within the
			// 500–50000 clamp.
			cameraCopy.percent = 1;
		}
	}
	
	public override void disable() {
		isEnableTower = false;
		// A zero backup means enable never saved that value, so nothing is restored.
		if (bkpFieldOfView != 0 && gameCamera != null)
			gameCamera.standartFieldOfView = bkpFieldOfView;
		
		if (oldParent != null)
			transform.parent = oldParent;
		
		if (bkpPercent != 0 && cameraCopy != null)
			cameraCopy.percent = bkpPercent;
	}
}
