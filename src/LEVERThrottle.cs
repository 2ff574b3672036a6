/*
 * Copies the controller's throttle into lever movement every 0.05 s; the base class clamps and
 * applies it.
 */
using UnityEngine;
public class LEVERThrottle : LeverCockpit {

	public TGEnginesManager engine;
	private AirplaneController airplaneController;

	void Start() {

		engine = aircraft.GetComponent<TGEnginesManager>();

		Init();

		InvokeRepeating("updateLeverTrottle", 0.05f, 0.05f);
	}

	void updateLeverTrottle(){

		// The controller is looked up scene-wide, so the first tick only finds it and the lever
		// starts moving on the next tick.
		if(airplaneController == null){
			airplaneController = FindObjectOfType<AirplaneController>();
		}else{
			movement = airplaneController.throttle;
		}
	}

}
