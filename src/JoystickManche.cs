/*
 * Turns steering input into aileron, elevator and rudder values for the flight controller on every
 * physics step. On mobile it reads either calibrated phone tilt or the on-screen stick; elsewhere
 * it reads keyboard axes. The values are then clamped, given a dead zone and, in tilt mode,
 * blended with the aircraft's current bank. The static usingAccelerometer flag selects the mode
 * and is shared with other scripts, while axis publishes the raw stick values. When the autopilot
 * is on, its output replaces the manual values entirely.
 */
using UnityEngine;

public class JoystickManche : MonoBehaviour
{
	public static float rudderButton = 0.0f;
	public static bool usingAccelerometer = true;

	private float manualX;
	private float manualY;
	private float manualZ;
	
	private AirplaneController airplaneController;
	private TGAutoPilot autoPilot;
	private float max = 1.0f;
	private float min = 0.01f;
	public static Vector2 axis = Vector2.zero;

	Vector3 accel = Vector3.zero;

	void Start ()
	{
		gameObject.AddComponent<CalibrationManager> ();
	}
	
	void FixedUpdate ()
	{
	
		// The controller is looked up lazily, and the step that finds it returns early, so input
		// first reaches the aircraft on the following step.
		if(airplaneController == null)
		{
			airplaneController = FindObjectOfType<AirplaneController>();
			if(airplaneController != null) autoPilot = airplaneController.GetComponent<TGAutoPilot>();
			return;
		}
		
		if(DevicePlatform.IsMobile())
		{
			if(usingAccelerometer)
				controllerAccelerometer();
			else
				controllerManche();
		}else
		{
			controllerSetas();
			if(!usingAccelerometer && DevicePlatform.IsMobile())
				controllerManche();
		}
		
		
		
		manualX = Mathf.Clamp(manualX, -max, max);
		manualY = Mathf.Clamp(manualY, -max, max);
		manualZ = Mathf.Clamp(manualZ, -max, max);
		// Dead zones: roll and rudder below 0.01 become zero, but pitch only below 0.001.
		manualX = Mathf.Abs(manualX) < min ? 0.0f : manualX;
		manualY = Mathf.Abs(manualY) < min/10f ? 0.0f : manualY;
		manualZ = Mathf.Abs(manualZ) < min ? 0.0f : manualZ;


		// This runs after clamping, so the adjusted roll is not clamped again and can reach ±1.75.
		if (usingAccelerometer) {
			controlesComBaseNaInclinacaoDaTela ();
		}

		if(HUDAutoPilot.autoPilotOn)
		{
			airplaneController.inputAileron = autoPilot.autoInput.x;	
			airplaneController.inputElevator = autoPilot.autoInput.y;	
			airplaneController.inputRudder = autoPilot.autoInput.z;	
		}else
		{
			airplaneController.inputAileron = manualX;
			airplaneController.inputElevator = manualY;
			airplaneController.inputRudder = manualZ;
		}
	}
	void controlesComBaseNaInclinacaoDaTela()
	{
		Vector3 currentAngle = airplaneController.transform.localEulerAngles;
		// Angles are wrapped from [0,360) to [-180,180), so 350° reads as −10°.
		currentAngle.x = currentAngle.x >= 180 ? currentAngle.x -360 : currentAngle.x;
		currentAngle.y = currentAngle.y >= 180 ? currentAngle.y -360 : currentAngle.y;
		currentAngle.z = currentAngle.z >= 180 ? currentAngle.z -360 : currentAngle.z;
		currentAngle.z = -currentAngle.z;
		
		float maxTurn = 90, maxPitch = 90;
		
		currentAngle.z = currentAngle.z < -maxTurn ? -maxTurn : (currentAngle.z > maxTurn) ? maxTurn : currentAngle.z;	
		currentAngle.y = currentAngle.y < -maxPitch ? -maxPitch : (currentAngle.y > maxPitch) ? maxPitch : currentAngle.y;	
		
		Vector3 JoyAcertoGiroscopio = new Vector3(manualY*maxPitch,0,manualX*maxTurn);
		Vector3 ParaMoverAviaoVirtual = new Vector3(currentAngle.x-JoyAcertoGiroscopio.x,currentAngle.y-JoyAcertoGiroscopio.y,currentAngle.z-(JoyAcertoGiroscopio.z*0.75f));
		
		// In effect the new roll is 0.75 × roll − bank/90. For a roll of 0.5 and a local z angle
		// of 20°, the bank is −20 and the roll becomes 0.375 + 0.222 ≈ 0.60.
		manualX = -ParaMoverAviaoVirtual.z/maxTurn;

	}

	void controllerAccelerometer()
	{
		
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s the total gain is
		// 0.02 × 40 × 5 = 4 and a calibrated x of 0.25 already gives full roll.
		accel = CalibrationManager.FixedAcceleration () * Time.deltaTime;
		accel *= 40f;

		manualX = accel.x *5;
		// Pitch is inverted relative to the device's y axis.
		manualY = - accel.y *5;
		
		//Axis
		axis.x = manualX;
		axis.y = manualY;
	}
	
	void controllerManche()
	{
		// Stick deflection is scaled to 60% of full travel.
		float constant = max * 0.6f;
		manualX = Joystick.JoyX * constant;
		manualY = Joystick.JoyY * constant;
	}
	
	void controllerSetas()
	{
		// Keyboard input also forces the shared mode flag off, so the tilt correction is skipped
		// on non-mobile platforms.
		usingAccelerometer = false;
		
		manualX = Input.GetAxis("aileron");
		manualY = Input.GetAxis("elevator");
		// Rudder is only read here; the other modes leave manualZ at its last value.
		manualZ = Input.GetAxis("rudder");
		
		//Axis
		axis.x = manualX;
		axis.y = manualY;
	}
}
