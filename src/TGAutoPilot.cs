/*
 * Holds autopilot targets for speed, heading, vertical speed and altitude, and while engaged moves
 * the HUD throttle and a pitch and roll input vector toward them every 0.1 s. Start caches the
 * plane control, the rigidbody mass and the HUD throttle, and samples the IAS change every 0.5 s
 * into acc. autoPilotOnOff starts or cancels the repeating updateInputs, and updateAircraftPilot
 * sets the targets that the next tick reads. updateInputs writes throttlePosition directly and
 * leaves its pitch and roll commands in the public autoInput field.
 */
using UnityEngine;

public class TGAutoPilot : MonoBehaviour {

    TGPlaneControl planeControl;
    HUDThrottle throttle;

	public HUDControl hudControls;

    bool autoPilotOn;

    /// <summary>
    /// Targets written by updateAircraftPilot; they stay 0 until it is called.
    /// </summary>
    int autoSpeed;
    int autoHeading;
    int autoVerticalSpeed;
    int autoAltitude;

    /// <summary>
    /// x is replaced on each tick with a roll step, while y accumulates pitch steps and is then
    /// clamped.
    /// </summary>
    public Vector3 autoInput = Vector3.zero;

    float mass;

    /// <summary>
    /// acc is the IAS change over the last 0.5 s sample, not a per-second rate.
    /// </summary>
    float acc;
    float lastVelocidade;

    /// <summary>
    /// Counts consecutive ticks within 10 units of the target altitude, and is reset to 0 on any
    /// tick outside that band.
    /// </summary>
    int ctdAltitude;

    void Start() {
        planeControl = GetComponent<TGPlaneControl>();

        mass = planeControl.GetComponent<Rigidbody>().mass;

        throttle = FindObjectOfType<HUDThrottle>();
        InvokeRepeating("updateAcc", 0.1f, 0.5f);
    }


    void updateAcc() {
        // lastVelocidade starts at 0, so the first sample equals the full IAS.
        acc = planeControl.IAS - lastVelocidade;
        lastVelocidade = planeControl.IAS;
    }

    void updateInputs() {
        int speed = planeControl.IAS;
        int altitude = (int)planeControl.altimeterAltitude;
        int heading = (int)transform.eulerAngles.y;

        float auxInput = throttle.throttlePosition;

        // autoSpeed
        bool speedUp = speed < autoSpeed;

        int difSpeed = speed - autoSpeed;
        difSpeed = Mathf.Abs(difSpeed);

        float aAcc = Mathf.Abs(acc);

        float maxAcc = 5;
        int maxDif = 50;

        // The allowed acceleration shrinks near the target. maxDif/6 and maxDif/3 are integer
        // divisions giving 8 and 16, so a speed error of 10 fails 10<8, passes 10<16, and yields
        // 5/5 = 1.
        float lastMaxAcc = (difSpeed < maxDif/6) ? maxAcc / 10f : (difSpeed < maxDif / 3) ? maxAcc / 5f : (difSpeed < maxDif) ? maxAcc / 2f : maxAcc;

        float accStep = aAcc > lastMaxAcc ? speedUp ? -0.01f : 0.01f : 0.01f;

        // Within the limit the 0.01 step toward the target is scaled down by the speed error: an
        // error of 10 gives 0.01/4 = 0.0025.
        accStep = aAcc <= lastMaxAcc ? (difSpeed < maxDif / 6) ? accStep / 6f : (difSpeed < maxDif / 3) ? accStep / 4f : (difSpeed < maxDif) ? accStep / 2f : accStep : accStep;

        auxInput += speedUp ? accStep :-accStep;

        throttle.throttlePosition = auxInput;
      
        // Only a floor of 0 is applied here; nothing caps the top.
        throttle.throttlePosition = throttle.throttlePosition < 0 ? 0: throttle.throttlePosition;

        // autoAltitude
        bool altitudeUp = altitude < autoAltitude;

        int difAltitude = altitude - autoAltitude;
        difAltitude = Mathf.Abs(difAltitude);

        auxInput = planeControl.VerticalSpeed;

        float aAccIn = Mathf.Abs(auxInput);

		// The sign of the target vertical speed is dropped, so 1500 and -1500 both give a limit of
		// 15.
		float maxAccIn = Mathf.Abs(autoVerticalSpeed/100f);
		int maxDifIn = 100;
		
		// Altitude bands are 16 and 33 after integer division. An altitude error of 20 gives 15/5
		// = 3 when the target vertical speed is 1500.
		float lastMaxAccIn = (difAltitude < maxDifIn / 6) ? maxAccIn / 10f : (difAltitude < maxDifIn / 3) ? maxAccIn / 5f : (difAltitude < maxDifIn) ? maxAccIn / 2f : maxAccIn;
		
		float accStepIn = 0.3f;
		
		bool lightAircraft = mass < 2000f;

		// When climbing or sinking faster than allowed the step opposes the motion; otherwise it
		// climbs by 0.15 below target and descends by 0.3 above it. Above target a heavy aircraft
		// always steps down: its small nose-down range below could not take back a nose-up step,
		// which would climb it away from the target.
		float incIn = aAccIn > lastMaxAccIn ? auxInput > lastMaxAccIn ? -accStepIn : (auxInput < -lastMaxAccIn) ? accStepIn : 0f : altitudeUp ? 0.15f :-accStepIn;
        autoInput.y += altitudeUp || lightAircraft ? incIn : -Mathf.Abs(incIn);

        // After 11 consecutive ticks (about 1.1 s) within 10 units, the clamp on the next line
        // narrows to ±0.1.
        ctdAltitude = difAltitude < 10 ? ctdAltitude + 1 : 0;

        float minY = lightAircraft ? -0.3f : -0.05f;

        autoInput.y = Mathf.Clamp(autoInput.y, (ctdAltitude > 10) ? -0.1f : minY, (ctdAltitude > 10) ? 0.1f : 0.4f);

        // This is true when increasing the heading reaches autoHeading the short way. With a
        // target of 90 and a heading of 300, 300 > 270 gives true (150° through 360); with a
        // heading of 200 it gives false (110° back).
        bool headingRight = autoHeading - 180 < 0 ? heading > 180 ? (heading > (180 + autoHeading)) ? true : false : heading < autoHeading ? true : false : (heading > autoHeading - 180 && heading < autoHeading) ? true : false;
       
        // This is the unsigned shortest angle. With a target of 90 and a heading of 300 it is
        // 360-300+90 = 150; with a target of 270 and a heading of 10 it is 360-270+10 = 100.
        int difHeading = autoHeading - 180 < 0 ? (heading > (180 + autoHeading)) ? (360-heading + autoHeading) :  (heading - autoHeading) : (heading > (autoHeading - 180)) ? (autoHeading - heading) : (360- autoHeading + heading);

		difHeading = Mathf.Abs(difHeading);

        float autoAngle = planeControl.transform.eulerAngles.z;

        // Maps the bank angle into the range -180..180.
        autoAngle = autoAngle > 180f ? autoAngle - 360f : autoAngle;

        float autoRollLimit = difHeading < 5? 4 : difHeading < 10 ? 8 : difHeading < 20 ? 8 : 20;
		float autoRollStep = 0.04f;

		float autoRoll = autoAngle > autoRollLimit ? headingRight ? autoRollStep : -autoRollStep : autoAngle < -autoRollLimit ? headingRight ? -autoRollStep : autoRollStep : autoRollStep;
		autoRoll = Mathf.Abs(autoAngle) <= autoRollLimit ? difHeading < 5? autoRoll / 4f : difHeading < 10 ? autoRoll / 3f : difHeading< 20? autoRoll / 2f : autoRoll : autoRoll;

        float inX = headingRight? autoRoll : -autoRoll;
        autoInput.x = inX;
    }

    public void autoPilotOnOff(bool status) {
        autoPilotOn = status;

		// Shares the engaged state with the HUD throttle.
		throttle.isAutoPilot = autoPilotOn;

		if (autoPilotOn) {
			InvokeRepeating ("updateInputs", 0.1f, 0.1f);
		} else {
			// Removes every pending updateInputs repeat on this component.
			CancelInvoke("updateInputs");
		}
	}

    public void updateAircraftPilot(int speed, int heading, int verticalSpeed ,int altitude) {
        autoSpeed = speed;

        autoHeading = heading;

		autoVerticalSpeed = verticalSpeed;

        autoAltitude = altitude;
    }

}
