/*
 * Pushes the speed-brake lever out by 0.05 per 0.1 s tick while aerobrakes are on and back by 0.5
 * per tick when off; the base class clamps the result to 0–1.
 */
using UnityEngine;
public class LEVERSpeedBreak : LeverCockpit {

	private TGPlaneControl planeControl;
	void Start() {

		planeControl = aircraft.GetComponent<TGPlaneControl>();

		Init();

		InvokeRepeating("updateLeverBreak", 0.1f, 0.1f);
	}

	void updateLeverBreak() {

		bool aerobrakeon = planeControl.aerobrakeon;

		movement += aerobrakeon ? 0.05f : -0.5f;

	}

}
