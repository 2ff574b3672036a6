/*
 * Moves the aircraft's visible control surfaces from raw input and keeps the aircraft at the
 * horizontal origin by shifting the terrain instead. Start connects to TGPlaneControl, builds the
 * animation clips, finds the terrain and polls for the surfaces' rest rotations. FixedUpdate
 * smooths the axes and rotates each surface away from its rest pose, while Update runs the origin
 * shift and the spoiler hotkey. No surface moves until updateFirstRotations has captured the left
 * ailerons. Every spoiler setter mirrors its state into planeControl.aerobrakeon.
 */
using UnityEngine;
using System.Collections;

public class AirplaneController : MonoBehaviour {
	public bool spoilersON;
	/// <summary>
	/// Trims are added to the rudder and elevator inputs before clamping to [-1, 1], so a trim of
	/// 0.3 with full input still saturates at 1.
	/// </summary>
	public float hudRudderAxisTrim;
	public float hudElevatorTrim;
	public float hudFuelBalance;

	private System.Collections.ArrayList aircraftRigidbodies;
	private TGPlaneControl planeControl;
	public TGEnginesManager engines;
	
	public GameObject[] aileronsLeft;
	public GameObject[] aileronsRight;
	public GameObject[] elevatorsLeft;
	public GameObject[] elevatorsRight;
	public GameObject[] rudders;
	public GameObject[] spoilersLeft;
	public GameObject[] spoilersRight;

	public string[] animationNames;
	public float[] animationTimes;
		
	/// <summary>
	/// Rest-pose local Euler angles, one per surface, in the same order as the matching GameObject
	/// array; each stays null until updateFirstRotations reads it.
	/// </summary>
	private Vector3[] aileronsLeftFirstRotation;
	private Vector3[] aileronsRightFirstRotation;
	private Vector3[] elevatorsLeftFirstRotation;
	private Vector3[] elevatorsRightFirstRotation;
	private Vector3[] ruddersFirstRotation;
	private Vector3[] spoilersLeftFirstRotation;
	private Vector3[] spoilersRightFirstRotation;

	public Vector3 aileronAxis;
	public Vector3 elevatorAxis;
	public Vector3 rudderAxis;
	public Vector3 spoilersAxis;

	public float surfaceMaxAngle;
	public float rudderMaxAngle;
	public float spoilerMaxAngle;

	/// <summary>
	/// Smoothed deflections in [-1, 1] that trail the input fields through a lerp on each physics
	/// step.
	/// </summary>
	public float axisAileron;
	public float axisRudder;
	public float axisElevator;
	
	/// <summary>
	/// Kept within [0, maxSpoilerAmplitude]; that ceiling is 1 while spoilers are on and 0.8
	/// otherwise.
	/// </summary>
	private float axisSpoilerLeft;
	private float axisSpoilerRight;
	private float maxSpoilerAmplitude;
	
	public float throttle;
	
	public GameObject terreno;
	
	public float inputAileron;
	public float inputElevator;
	public float inputRudder;
	
	/// <summary>
	/// Extra per-side deflection, as a fraction of the max angle, added on top of the shared
	/// elevator or rudder deflection.
	/// </summary>
	public float elevatorLeftPlusDeflection;
	public float elevatorRightPlusDeflection;
	public float rudderLeftPlusDeflection;
	public float rudderRightPlusDeflection;
	
	/// <summary>
	/// Terrain position minus aircraft position, recomputed each frame before the aircraft is
	/// snapped back to x = z = 0.
	/// </summary>
	public Vector3 aircraftDesloc;
	
	// Use this for initialization
	void Start () {
		aircraftRigidbodies =  new System.Collections.ArrayList();
		aircraftRigidbodies.Add(gameObject.GetComponent<Rigidbody>());
		Rigidbody[] aux = gameObject.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < aux.Length; i++)
			aircraftRigidbodies.Add(aux[i]);
		
		planeControl = gameObject.GetComponent<TGPlaneControl>();
		engines = gameObject.GetComponent<TGEnginesManager>();
		// Pushes the initial spoiler state into the flight model so the two start in agreement.
		planeControl.aerobrakeon = spoilersON;
		
		createAnimations();
		
		// Surfaces may not be populated yet, so rest poses are polled every 0.1 s until left
		// ailerons exist; updateFirstRotations then cancels this repeat.
		InvokeRepeating("updateFirstRotations", 0.1f, 0.1f);
		UpdateObjectsForPositions();
		
		GameObject jo = new GameObject("Joystick");
		jo.AddComponent<JoystickManche>();
		
		GameObject audioTemplate = (GameObject) Resources.Load("AircraftCreator/CommonItens/ATCFakeAudios");
		Instantiate(audioTemplate, Vector3.zero,  Quaternion.identity);
		Invoke("calibrateAccelerometer", 2);
	}

	public void UpdateObjectsForPositions()
	{
		TerrainScript ts = FindObjectOfType<TerrainScript>();
		
		// With no TerrainScript the error is logged and terreno keeps its previous value, so the
		// origin shift in Update stays off if terreno was never set.
		if (!ts) {
		    Debug.LogError("TGDebug: Terrain not found");
		}
		
		if (ts)
		    terreno = ts.gameObject;
	}

	private void calibrateAccelerometer() {
		CalibrationManager.Calibrate();
	}
	
	/// <summary>
	/// Cuts frames keyInit..keyFinal of "Take 001" into a new named clip, left stopped with weight
	/// 0, so it has no effect until it is played and weighted.
	/// </summary>
	private void createClip(Animation anim, string name, int keyInit, int keyFinal, float speed, int layer, WrapMode mode) {
		anim.AddClip(anim["Take 001"].clip, name, keyInit, keyFinal, false);
		anim[name].wrapMode = mode;
		anim[name].weight = 0f;
		anim[name].layer = layer;
		anim[name].blendMode = AnimationBlendMode.Blend;
		anim[name].enabled = true;
		anim[name].speed = speed;
		anim.Stop(name);
	}

	private void createAnimations() {
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		anim["Take 001"].weight = 0f;
		anim["Take 001"].blendMode = AnimationBlendMode.Blend;
		anim["Take 001"].layer = 0;
		anim.Play("Take 001");
		
		createClip(anim, "Loop", 0, 2, 1f, 0, WrapMode.Loop);
		anim["Loop"].wrapMode = WrapMode.Loop;
		anim["Loop"].blendMode = AnimationBlendMode.Additive;
		anim["Loop"].weight = 1000;
		anim.Play("Loop");
		
		// Each named animation owns a 30-frame block on layer i+1, with animationTimes[i] as its
		// speed. The first block starts at frame 3 because frames 0–2 belong to Loop, so three
		// names get 3–29, 30–59 and 60–89.
		int keyInit = 3;
		for (int i=0; i<animationNames.Length; i++) {
			createClip(anim, animationNames[i], keyInit, (30 * (i+1)) - 1, animationTimes[i], i+1, WrapMode.Once);
			keyInit = 30 * (i+1);
		}
	}
	
	private void rewindAllAnim() {
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		anim["Flaps"].normalizedTime = 1;
		anim["Flaps"].speed = -0.01f;
		anim.Stop("Flaps");
		anim.Play("Flaps");
		anim["Gear"].normalizedTime = 1;
		anim["Gear"].speed = -0.01f;
		anim.Stop("Gear");
		anim.Play("Gear");
		anim["Reverse"].normalizedTime = 1;
		anim["Reverse"].speed = -0.01f;
		anim.Stop("Reverse");
		anim.Play("Reverse");
		anim["Wing"].normalizedTime = 1;
		anim["Wing"].speed = -0.01f;
		anim.Stop("Wing");
		anim.Play("Wing");
		
		Invoke("updateTimes", 1);
	}
	
	private void updateTimes() {
		Animation anim = gameObject.GetComponentInChildren<Animation>();
		anim["Flaps"].normalizedTime = 0;
		anim["Gear"].normalizedTime = 0;
		anim["Reverse"].normalizedTime = 0;
		anim["Wing"].normalizedTime = 0;
		
		for (int i=0; i<animationNames.Length; i++)
			anim[animationNames[i]].speed = animationTimes[i];
	}

	void Update () {
		// Cancelling before re-invoking keeps at most one pending toggle, so two presses within
		// 0.1 s flip the spoilers once.
		if (Input.GetKeyDown("/")) {
			CancelInvoke("setSpoilerOn");
			Invoke("setSpoilerOn", 0.1f);
		}

		// The terrain takes the aircraft's horizontal displacement and the aircraft returns to x =
		// z = 0, so their relative position is unchanged. Example: aircraft at x = 5 and terrain
		// at x = 100 become 0 and 95. Height is left alone.
		if(null != terreno)
		{
			aircraftDesloc.x = terreno.transform.position.x - transform.position.x;
			aircraftDesloc.y = terreno.transform.position.y - transform.position.y;
			aircraftDesloc.z = terreno.transform.position.z - transform.position.z;
			
			terreno.transform.position = new Vector3(aircraftDesloc.x, terreno.transform.position.y, aircraftDesloc.z);
		}
	
		gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, 0);
	}

	void FixedUpdate () {
		planeControl.throttle = throttle;

		// This array is set only once updateFirstRotations has found left ailerons; until then no
		// surface moves.
		if (aileronsLeftFirstRotation != null) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each lerp closes
			// 10% of the remaining gap to the clamped target.
			float smooth = Time.deltaTime * 5f;
			axisElevator = Mathf.Lerp(axisElevator, Mathf.Clamp(inputElevator + hudElevatorTrim, -1f, 1f), smooth);
			axisAileron = Mathf.Lerp(axisAileron, Mathf.Clamp(inputAileron, -1f, 1f), smooth);
			axisRudder = Mathf.Lerp(axisRudder, Mathf.Clamp(inputRudder + hudRudderAxisTrim, -1f, 1f), smooth);

			// Opposite signs make a positive axis rotate the left ailerons by -angle and the right
			// ones by +angle.
			moveControlSurface(aileronsLeft, aileronsLeftFirstRotation, aileronAxis, -axisAileron * surfaceMaxAngle);
			moveControlSurface(aileronsRight, aileronsRightFirstRotation, aileronAxis, axisAileron * surfaceMaxAngle);

			// Both rudder values share the smoothed deflection and differ only by their per-side
			// extras, each scaled by rudderMaxAngle.
			float rudderDeflection = axisRudder * rudderMaxAngle;
			moveControlSurfaceRudder(rudders, ruddersFirstRotation, rudderAxis,
			                         rudderDeflection + rudderLeftPlusDeflection * rudderMaxAngle,
			                         rudderDeflection + rudderRightPlusDeflection * rudderMaxAngle);

			float elevatorDeflection = axisElevator * surfaceMaxAngle;
			moveControlSurface(elevatorsLeft, elevatorsLeftFirstRotation, elevatorAxis, elevatorDeflection + elevatorLeftPlusDeflection * surfaceMaxAngle);
			moveControlSurface(elevatorsRight, elevatorsRightFirstRotation, elevatorAxis, elevatorDeflection + elevatorRightPlusDeflection * surfaceMaxAngle);

			// While on, spoilers rise by 0.01 per step; while off, they fall by 0.02.
			float spoilerStep = spoilersON ? 0.01f : -0.02f;
			axisSpoilerLeft += spoilerStep;
			axisSpoilerRight += spoilerStep;

			// On the ground with aileron input beyond ±0.2, the spoiler on the side of the
			// aileron's sign gains 0.05 per step. With spoilers off this nets +0.03 per step, so
			// it reaches 0.8 in about 27 steps.
			if (Mathf.Abs(axisAileron) >= 0.2f && planeControl.grounded) {
				if (axisAileron < 0) axisSpoilerLeft += 0.05f;
				if (axisAileron > 0) axisSpoilerRight += 0.05f;
			}

			// While on, the ceiling climbs 0.1 per step up to 1. While off, it steps down to 0.8,
			// and from its initial 0 it jumps straight to 0.8.
			if (spoilersON)
				maxSpoilerAmplitude = maxSpoilerAmplitude < 1f ? maxSpoilerAmplitude + 0.1f : 1f;
			else
				maxSpoilerAmplitude = maxSpoilerAmplitude > 0.8f ? maxSpoilerAmplitude - 0.1f : 0.8f;

			axisSpoilerLeft = Mathf.Clamp(axisSpoilerLeft, 0f, maxSpoilerAmplitude);
			axisSpoilerRight = Mathf.Clamp(axisSpoilerRight, 0f, maxSpoilerAmplitude);

			moveControlSurface(spoilersLeft, spoilersLeftFirstRotation, spoilersAxis, axisSpoilerLeft * spoilerMaxAngle);
			moveControlSurface(spoilersRight, spoilersRightFirstRotation, spoilersAxis, axisSpoilerRight * spoilerMaxAngle);
		}
	}

	/// <summary>
	/// Works like moveControlSurface but alternates by index: even-indexed surfaces get
	/// deflectionLeft and odd ones get deflectionRight. firstRotation needs at least as many
	/// entries as surface.
	/// </summary>
	public void moveControlSurfaceRudder(GameObject[] surface, Vector3[] firstRotation, Vector3 axis, float deflectionLeft, float deflectionRight) {
		if (surface == null || firstRotation == null) return;
		if (surface.Length == 0 || firstRotation.Length == 0) return;

		for (int i=0; i<surface.Length; i++) {
			Transform t = surface[i].transform;
			t.localEulerAngles = firstRotation[i];
			t.Rotate(axis, (i % 2 == 0) ? deflectionLeft : deflectionRight);
		}
	}

	/// <summary>
	/// Sets the spoiler state explicitly and mirrors it into the flight model; setSpoilerOn toggles
	/// it instead.
	/// </summary>
	public void setSpoilerHud(bool status) {
		spoilersON = status;
		planeControl.aerobrakeon = spoilersON;
	}

	private void setSpoilerOn() {
		spoilersON = !spoilersON;
		planeControl.aerobrakeon = spoilersON;
	}

	/// <summary>
	/// Restoring the rest pose before rotating makes the deflection absolute: two calls with 10
	/// leave the surface at rest + 10 degrees, not 20. The rotation is about the local axis.
	/// </summary>
	public void moveControlSurface(GameObject[] surface, Vector3[] firstRotation, Vector3 axis, float deflection) {
		if (surface == null || firstRotation == null) return;
		if (surface.Length == 0 || firstRotation.Length == 0) return;

		for (int i=0; i<surface.Length; i++) {
			Transform t = surface[i].transform;
			t.localEulerAngles = firstRotation[i];
			t.Rotate(axis, deflection);
		}
	}

	private void initVetor(GameObject[] surface, Vector3[] first) {
		if (surface != null && surface.Length > 0) {
			first = new Vector3[surface.Length];
			for (int i=0; i<surface.Length; i++)
				first[i] = surface[i].transform.localEulerAngles;
		}
	}

	/// <summary>
	/// Takes a snapshot of each surface's current local Euler angles to serve as its rest pose.
	/// </summary>
	private Vector3[] readRotations(GameObject[] surface) {
		Vector3[] rotations = new Vector3[surface.Length];
		for (int i=0; i<surface.Length; i++)
			rotations[i] = surface[i].transform.localEulerAngles;
		return rotations;
	}

	/// <summary>
	/// The repeat stops only once left ailerons are present. On that tick every non-empty group is
	/// read; before then the other groups are re-read on each tick.
	/// </summary>
	private void updateFirstRotations() {
		if (aileronsLeft != null && aileronsLeft.Length > 0) {
			CancelInvoke("updateFirstRotations");
			aileronsLeftFirstRotation = readRotations(aileronsLeft);
		}
		if (aileronsRight != null && aileronsRight.Length > 0)
			aileronsRightFirstRotation = readRotations(aileronsRight);
		if (elevatorsLeft != null && elevatorsLeft.Length > 0)
			elevatorsLeftFirstRotation = readRotations(elevatorsLeft);
		if (elevatorsRight != null && elevatorsRight.Length > 0)
			elevatorsRightFirstRotation = readRotations(elevatorsRight);
		if (rudders != null && rudders.Length > 0)
			ruddersFirstRotation = readRotations(rudders);
		if (spoilersLeft != null && spoilersLeft.Length > 0)
			spoilersLeftFirstRotation = readRotations(spoilersLeft);
		if (spoilersRight != null && spoilersRight.Length > 0)
			spoilersRightFirstRotation = readRotations(spoilersRight);
	}
	
}
