/*
 * On its first enable the camera records its position and lifts itself by 0.01 units; a zero
 * firstPosition marks that this has not yet happened.
 */
using UnityEngine;

public class CameraGear : AircraftCamera {
	private Vector3 firstPosition = Vector3.zero;
	
	public override void init() {
		if (alreadyInited()) return;
	}
	
	public override void enable() {
		if (firstPosition == Vector3.zero) {
			firstPosition = transform.position;
			transform.position = transform.position + (Vector3.up * 0.01f);
		}
	}
	
	public override void disable() {

	}
}
