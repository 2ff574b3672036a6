/*
 * Passenger view from the wing. Entering sets the passenger flag and enables the HUD window view,
 * and leaving clears both; the HUD step is skipped when no HUDCamera exists.
 */
using UnityEngine;

public class CameraWing : AircraftCamera {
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
