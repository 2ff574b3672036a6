/*
 * Camera rig with no setup or switching behaviour beyond the shared init guard.
 */
using UnityEngine;

public class CameraRudder : AircraftCamera {
	public override void init() {
		if (alreadyInited()) return;
	}
	
	public override void enable() {

	}
	
	public override void disable() {

	}
}
