/*
 * Applies stored wind settings to the first TGPlaneControl found, as a steady horizontal push plus
 * random turbulence bursts. Start polls for the aircraft; once it is found, the PlayerPrefs values
 * become forces and a repeating timer picks new bursts. Update then spends each burst frame by
 * frame on the aircraft's Rigidbody.
 */
using System;
using UnityEngine;

public class TGWindSystem: MonoBehaviour
{

	private Rigidbody aircraftBody;
	private float angle = 180;
	private float multiplicador = 1f;
	private TGPlaneControl plane;
	// Use this for initialization
	void Start ()
	{
        // Update does nothing until this polling finds an aircraft.
        this.InvokeRepeating("findAircraft", .1f, .1f);
    }

    private void findAircraft()
    { 
        
        this.plane = FindObjectOfType<TGPlaneControl>();

        if (plane != null)
        {
            CancelInvoke("findAircraft");
            this.aircraftBody = plane.GetComponent<Rigidbody>();
            // Each wind-speed unit is 200 force units, so speed 5 gives 1000.
            force = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "WIND_SPEED") * 200;
            angle = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "WIND_DIRECTION");
            // Shifts the stored direction by 270 degrees and wraps it once, so 100 becomes 10.
            angle += 270;
            angle = angle >= 360 ? angle - 360 : angle;

            multiplicador = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "WIND_TURBULENCE");
            // Turbulence with no wind starts from 2000, and each level adds 400, so wind 1000 at
            // level 2 gives 1800.
            turbulenceForce = force == 0 && multiplicador != 0 ? 2000f : force;
            turbulenceForce = turbulenceForce + (multiplicador * 400);

            // Higher levels pick new bursts more often; level 2 picks one every 2.5 s.
            if(multiplicador != 0)
            InvokeRepeating("turbulence", .1f, 5f / multiplicador);
        }
    }
    private float force;
    private float turbulenceForce;
    int timingTurbulence = 0;
    float angleTurbulence = 0;

    private void turbulence()
    {
        // The int Range excludes its maximum, so a burst lasts 10 to 199 frames and points 0 to
        // 359 degrees.
        timingTurbulence = UnityEngine.Random.Range(10, 200);
        angleTurbulence = UnityEngine.Random.Range(0, 360);
    }

    private bool turbulenceUp = true;
    private int timingUpDown = 10;
    // Update is called once per frame
    void Update ()
	{
        if (aircraftBody == null)
            return;
        
        this.timingTurbulence--;
        if (this.timingTurbulence > 0)
        {
            float x = Mathf.Cos(Mathf.Deg2Rad * angleTurbulence);
            float z = Mathf.Sin(Mathf.Deg2Rad * angleTurbulence);

            if(this.timingTurbulence % this.timingUpDown == 0)
            {
                this.turbulenceUp = !this.turbulenceUp;
                this.timingUpDown = UnityEngine.Random.Range(10, 50);
            }

            // Force scales with IAS/100 but never below 1, so 250 IAS multiplies it by 2.5.
            float speedModel = this.plane.IAS / 100;
            speedModel = speedModel <= 1f ? 1f : speedModel;

            float forceLocal = this.plane.altimeterAltitude < 20 ? (turbulenceForce / 10f) : turbulenceForce;
            forceLocal *= speedModel;
            Vector3 forceTurbulence = new Vector3(x * forceLocal, (forceLocal * (this.turbulenceUp ? 1 : -1)), z * forceLocal);
            this.aircraftBody.AddForceAtPosition(forceTurbulence, this.aircraftBody.transform.position);
        }

        float xx = Mathf.Cos(Mathf.Deg2Rad * angle);
        float zz = Mathf.Sin(Mathf.Deg2Rad * angle);

        // Steady wind is skipped below 10 IAS.
        float f = this.plane.IAS < 10 ? 0 : force;
        Vector3 windForce = new Vector3(xx * f, 0, zz * f);
        this.aircraftBody.AddForceAtPosition(windForce, this.aircraftBody.transform.position);
	}
}
