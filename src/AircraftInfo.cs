/*
 * Holds per-aircraft settings set in the Inspector; ScreenShotGenerator reads aircraftType to
 * choose the scale and framing for each captured aircraft.
 */
using UnityEngine;

public class AircraftInfo : MonoBehaviour {
	public string aircraftName;
	public int cockpitType;
	public AircraftBuilder.AircraftPadrao aircraftType;
	public bool haveGear;
	public bool haveSpoiler;
	public Transform posWheelFront;
	public Transform posWheelLeft;
	public Transform posWheelRight;
	public float aircraftSize;
}
