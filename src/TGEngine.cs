/*
 * Holds one engine's tuning and live state. Each physics step, TGEnginesManager reads the tuning
 * and writes throttle, rate, thrust, fuelConsumption and FanRPM. In its Start, the manager fills
 * the three audio sources from named children, so inspector values for them are replaced.
 */
using UnityEngine;

public class TGEngine : MonoBehaviour
{
	
	// engine properties
	// inertia: how fast it spools up & down
	// power: maximum thrust power in Newtons
	// wep or ab: an additional boost from afterburning or was-emergency power
	// fuelconsumRate: how much fuel is consum per second at max throttle
	// fuelconsumRateAb: how much additional fuel is consum when using wep/ab
	
	public float power;
	public float inertia;
	public float wepOrAbPoweradd;
	public float fuelConsumRate;
	public float fuelConsumRateAB;
	public float startUpTime;
	[HideInInspector]
	public float timer;
	
	// fuel consumption in L/s
	[HideInInspector]
	public float fuelConsumption;
	
	// whether or not wep/ab is used
	[HideInInspector]
	public bool	wepOn;
	
	// current rate of spooling
	public float	rate;
	
	/// <summary>
	/// The manager's turnEngineOn sets on, and turnEngineOff clears on and StartUp and resets
	/// timer.
	/// </summary>
	public bool StartUp;
	public bool on;

	// current thrust output
	public float	thrust;
	public float	throttle;

    public AudioSource Stage1;
    public AudioSource Stage2;
    public AudioSource Far;

    [HideInInspector]
    public float	FanRPM;
    /// <summary>
    /// This is the pitch span the manager adds between zero and full rate.
    /// </summary>
    public float PitchFactor;

}
