/*
 * Positions the gear lever itself every 0.1 s instead of using the base class's Init timers: fully
 * moved when the gear is up or retracting, at rest otherwise.
 */
using UnityEngine;
public class LEVERGear : LeverCockpit {

    private bool gearState;

    private GearManager gearManager;

    void Start() {

        firstLever = gameObject.transform.localEulerAngles;

        gearManager = aircraft.GetComponent<GearManager>();

        InvokeRepeating("updateLeverGear", 0.1f, 0.1f);
    }

    void updateLeverGear() {

        gearState = gearManager.GEAR_STATE == GearManager.GEAR_UP || gearManager.GEAR_STATE == GearManager.GEAR_DOWN_TO_UP;

        movement = gearState ? 1 : 0;

        desloc = gameObject.transform.localEulerAngles;

		movement = movement <= 0 ? 0 :movement >= 1 ? 1 : movement ;

        desloc.x = firstLever.x + maxLever * movement;
        // The rest pose comes from Start, and y and z are zeroed each tick, so only the x rotation
        // remains.
        desloc.y = 0;
        desloc.z = 0;

        gameObject.transform.localEulerAngles = desloc;
    }

}
