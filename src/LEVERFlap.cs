/*
 * Maps the selected flap position onto the lever's 0–1 movement, which the base class applies
 * after Init.
 */
using UnityEngine;
public class LEVERFlap : LeverCockpit {

	private FlapManager flapManager;

    void Start() {

		flapManager = aircraft.GetComponent<FlapManager>();

		Init();

		InvokeRepeating("updateLeverFlap", 0.1f, 0.1f);
    }

    void updateLeverFlap(){

		float flap = flapManager.flapToBe;
		// With four flap positions, flapToBe 2 gives 2 / 3.
		float flapMax = flapManager.flaps.Length - 1;

        movement = flap / flapMax;
    }
}
