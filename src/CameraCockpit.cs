/*
 * Switches to an interior view. init finds the aircraft's AircraftInfo and TGEnginesManager
 * through TGPlaneControl. enable activates cabine, hides cabineLow, sets the game camera's near
 * clip plane to 0.1 and raises the cockpit flag, and disable reverses each step. On each switch
 * the canopy glass gets its _Cockpit shader value set and its renderer toggled.
 */
using UnityEngine;

public class CameraCockpit : AircraftCamera {

	private TGEnginesManager engineManager;

	public AircraftInfo info;
	public GameObject cabine;
	public GameObject cabineLow;
	private HUDInstrumentsAirplane instruments;

	/// <summary>
	/// -1 means no near plane has been saved, so disable leaves the camera alone until enable has
	/// run with a GameCamera present.
	/// </summary>
	private float nearBKP = -1;

	private TGAircraftCreator aircraftCreator;
	
	public override void init() {
		if (alreadyInited()) return;
		info = FindObjectOfType<TGPlaneControl>().GetComponent<AircraftInfo>();
		engineManager = FindObjectOfType<TGPlaneControl>().GetComponent<TGEnginesManager>();
		cabine.SetActive(true);
		cabineLow.SetActive(false);
	}

	public void setCockpitMaterial(bool isEnable, bool enableMesh) {
		if(info != null) {
			aircraftCreator = info.GetComponent<TGAircraftCreator>();
			if(aircraftCreator != null && aircraftCreator.lstGlassVetor.Length > 0) {
				for(int i = 0; i < aircraftCreator.lstGlassVetor.Length; i++) {
					MeshRenderer mesh = aircraftCreator.lstGlassVetor[i].GetComponent<MeshRenderer>();
					if(mesh != null) {
						// Reading mesh.material gives this renderer its own material instance, so
						// the _Cockpit change affects only this glass piece.
						Material mat = mesh.material;
						mat.SetFloat("_Cockpit", (isEnable?1:0));
						mesh.enabled = enableMesh;
					}
				}
			}
		}
	}
	
	public override void enable() {
		GameCamera.isCameraCockpit = true;
		engineManager.GetComponent<TGPlaneSoundControl>().updateAudios();
		GetComponent<MouseLook>().centerView();
		cabine.SetActive(true);
		cabineLow.SetActive(false);
		
		GameCamera gameCam = FindObjectOfType<GameCamera>();
		if (gameCam != null) {
			nearBKP = gameCam.GetComponent<Camera>().nearClipPlane;
			gameCam.GetComponent<Camera>().nearClipPlane = 0.1f;
		}

		setCockpitMaterial(true, false);
	}
	
	public override void disable() {
		GameCamera.isCameraCockpit = false;
		cabine.SetActive(false);
		cabineLow.SetActive(true);

		GameCamera gameCam = FindObjectOfType<GameCamera>();
		if (gameCam != null && nearBKP >= 0) gameCam.GetComponent<Camera>().nearClipPlane = nearBKP;

		setCockpitMaterial(false, true);
	}
	
	private void activateInstruments(bool state) {
		if (instruments == null)
			instruments = FindObjectOfType<HUDInstrumentsAirplane>();
		
		if (instruments != null)
			instruments.move(state);
	}
}
