/*
 * Each physics step eases percentPower toward the controller throttle (or toward 0 when off),
 * keeping a 0.1 floor while on. It then either spins the transform around axis or hands the
 * throttle to a child JetEngineManager. axisRotating exposes the rotation divided by its maximum.
 */
using UnityEngine;

public class TurbineManager : MonoBehaviour {

    public Vector3 axis = new Vector3(0, 0, 1);

    public bool on = true;

    [HideInInspector]
    public Vector3 axisRotating = Vector3.zero;

    private Vector3 rotation;

    /// <summary>
    /// Must be assigned before Start, which reads an AirplaneController from this object.
    /// </summary>
    public TGEnginesManager engineManager;

    AirplaneController airplaneController;

    public AudioSource turningOff;

    public AudioSource starter;

    float percentPower;
    float percentPowerNext;

    public int idTurbine;

	JetEngineManager jetEngine;

    // Use this for initialization
    void Start()
    {
        rotation = new Vector3(0, 0, 0);

       

        airplaneController = engineManager.gameObject.GetComponent<AirplaneController>();

		jetEngine = GetComponentInChildren<JetEngineManager>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        float throttle = airplaneController.throttle;

        percentPowerNext = on ? throttle : 0;

        percentPowerNext = percentPowerNext > 1 ? 1 : percentPowerNext;

        float minimoVol = on ? 0.1f : 0f;

        float velMaxRotacao = 30;
        // An engine that is off and below 0.1 power spins down ten times slower.
        float sensibilidade = (on == false && percentPower < 0.1f) ? 0.02f : 0.2f;
        float pStep = sensibilidade * Time.deltaTime;
        percentPower += (percentPower < percentPowerNext) ? pStep : -pStep;
        // Snaps to the target when within two steps, so the value does not oscillate. With a 0.02
        // s step, pStep is 0.004 and the snap range is 0.008.
        percentPower = Mathf.Abs(percentPower - percentPowerNext) < pStep * 2 ? percentPowerNext : percentPower;
        percentPower = percentPower <= minimoVol ? minimoVol : percentPower;

        // Full power gives 30 degrees per physics step, not per second.
        rotation.x = velMaxRotacao * percentPower;
        rotation.y = velMaxRotacao * percentPower;
        rotation.z = velMaxRotacao * percentPower;


        rotation.x *= axis.x;
        rotation.y *= axis.y;
        rotation.z *= axis.z;

        axisRotating.x = rotation.x / velMaxRotacao;
        axisRotating.y = rotation.y / velMaxRotacao;
        axisRotating.z = rotation.z / velMaxRotacao;

		if(jetEngine == null) {
			transform.Rotate (rotation);
		}
		else {
            // The jet engine gets the raw throttle with a 0.1 floor while on, not the eased
            // percentPower, and receives the on flag with it.
            float throttleToUse = throttle <= minimoVol ? minimoVol : throttle;
			jetEngine.updateJetEngine (throttleToUse, on);
		}
    }
}
