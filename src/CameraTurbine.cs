/*
 * Passenger view from the turbine. enable sets GameCamera.isCameraPassanger and turns on the HUD
 * camera's window view, and disable clears both; if no HUDCamera exists, only that step is
 * skipped.
 */
using UnityEngine;

public class CameraTurbine : AircraftCamera {

	public override void init() {
		if (alreadyInited()) return;
	}
	
	public override void enable() {
		GameCamera.isCameraPassanger = true;
		
		HUDCamera hcam = FindObjectOfType<HUDCamera>();
		if (hcam != null) {
			hcam.setAirplaneWindowView(true);
		}
	}
	
	public override void disable() {
		GameCamera.isCameraPassanger = false;

		HUDCamera hcam = FindObjectOfType<HUDCamera>();
		if (hcam != null) {
			hcam.setAirplaneWindowView(false);
		}
	}
}
