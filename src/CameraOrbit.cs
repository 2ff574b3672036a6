/*
 * Entering this view recenters the TGMouseOrbit on the same object.
 */
using UnityEngine;

public class CameraOrbit : AircraftCamera {
	public override void init() {
		if (alreadyInited()) return;
	}
	
	public override void enable() {
		GetComponent<TGMouseOrbit>().centerView();
	}
	
	public override void disable() {
	}
}
