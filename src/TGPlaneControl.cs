/*
 * Flies the aircraft by pushing tuned forces into its Rigidbody every physics step, and tracks
 * speed, IAS, altitude, and takeoff and forced-landing state. Start caches components, rescales
 * the inertia tensor, sets a starting velocity and looks up the "_refs" transforms that serve as
 * force points; half a second later, AddCollision builds a trigger box on Cog. FixedUpdate samples
 * the body's velocity at those points in local space, derives Speed and IAS, checks for a crash,
 * then applies damping, drag, stability and control forces scaled by Speed. grounded, throttle and
 * aerobrakeon are only read here, while TGGearAnimation reads GearDwn and sets wheelon.
 */
using UnityEngine;

public class TGPlaneControl : MonoBehaviour {
	
	/// <summary>
	/// Applied once in Start, where each factor multiplies the original tensor's x component. For
	/// example, an original tensor of (4,9,9) with factors (1,1,2) becomes (4,4,8).
	/// </summary>
	public Vector3 inertiaTensors;
	/// <summary>
	/// Start uses this as the initial world z velocity. FixedUpdate then overwrites it with the
	/// local forward velocity at A2, which is negative when the aircraft moves backward.
	/// </summary>
	public float Speed;
	[HideInInspector]
	public int StallSpeedWarning;
	/// <summary>
	/// Speed times 1.94, truncated toward zero: a Speed of 50 gives 97. This value drives the drag
	/// curve and the crash check.
	/// </summary>
	public int IAS;
	public float altimeterAltitude;
	[HideInInspector]
	public static float altimeterCorrection;
	public float VerticalSpeed;
	
	[HideInInspector]
	public Transform LAileron;
	[HideInInspector]
	public Transform RAileron;
	public float aileronForce;
	/// <summary>
	/// Used as a divisor for the elevator force, so it must be non-zero; otherwise the force
	/// becomes infinite or NaN.
	/// </summary>
	public int elevatorThreshold;
	[HideInInspector]
	public Transform elevatorActionPoint;
	public float elevatorForce;
	
	[HideInInspector]
	public Transform rudderActionPoint;
	public float rudderForce;
	[HideInInspector]
	public Transform vertStabActionPoint;
	public float vertStabForce;
	
	public float horizStabDamp;
	public float aileronDamp;
	public float forwardStab;	
	public float parasitDrag;
	[HideInInspector]
	public float dragCoeff;
	
	[HideInInspector]
	public Transform A1;
	[HideInInspector]
	public Transform A2;
	[HideInInspector]
	public Vector3 FusAero;
	[HideInInspector]
	public Vector3 FusAero2;
	[HideInInspector]
	public float FusAeroX;
	[HideInInspector]
	public float FusAeroY;
	[HideInInspector]
	public float FusAeroY2;
	[HideInInspector]
	public float FusAeroZ;
	[HideInInspector]
	public Vector3 wingAero;
	[HideInInspector]
	public float winAeroY;
	[HideInInspector]
	public Vector3 wingAero2;
	[HideInInspector]
	public float winAeroY2;
	/// <summary>
	/// Sampled at the integer IAS and scaled by dragOnMachSpeed to give dragCoeff.
	/// </summary>
	public AnimationCurve CurveDrag;
	[HideInInspector]
	public float dragOnMachSpeed = 1;
	/// <summary>
	/// Scratch vector reused by every force below. Each block must set all three components before
	/// use, or stale values leak into the next force.
	/// </summary>
	private Vector3 desloc = Vector3.zero;
	
	[HideInInspector]
	public float AngleOfAttack;
	[HideInInspector]
	public Transform Cog;
	[HideInInspector]
	public bool GearDwn;
	[HideInInspector]
	public bool grounded = true;
	[HideInInspector]
	public bool isRGear;
	public Transform steerWheel;
	public bool isTailWheel;
	public float maxSteerAngle;
	public float aeroBrake;
	[HideInInspector]
	public bool aerobrakeon;
	[HideInInspector]
	public float trimInput;
	public bool wheelon;
	private Rigidbody myBody;
	private Transform myTransform;
	[HideInInspector]
	public AirplaneController airplaneController;
	private TGWheelsManager wheelsManager;
	[HideInInspector]
	public float throttle;
	[HideInInspector]
	public bool alreadyTakeOff;
	private int ctdTakeoff;
	/// <summary>
	/// While true, the aerodynamic forces are skipped, and the body is braked and levelled until
	/// its roll settles.
	/// </summary>
	private bool forceLanding;
	private GameObject cogObject;
	private TGDestroyAircraft tgDestroy;

	void Start(){
		myTransform = GetComponent<Transform> ();
		airplaneController = GetComponent<AirplaneController>();
		wheelsManager = GetComponent<TGWheelsManager>();
		haveSpoiler = GetComponent<AircraftInfo> ().haveSpoiler;
		tgDestroy = FindObjectOfType<TGDestroyAircraft>();
		GearDwn =true;
		wheelon = false;
		myBody = GetComponent<Rigidbody>();
		// All three axes scale the original x component, not their own component.
		myBody.inertiaTensor = new Vector3(myBody.inertiaTensor.x * inertiaTensors.x,myBody.inertiaTensor.x * inertiaTensors.y,myBody.inertiaTensor.x * inertiaTensors.z);
		myBody.velocity = new Vector3(myBody.velocity.x, myBody.velocity.y ,Speed);
		// These paths must exist under the aircraft, or Start throws. The transforms found here
		// feed every force in FixedUpdate.
		A1 = myTransform.Find("_refs/A1").transform;
		A2 = myTransform.Find("_refs/A2").transform;
		LAileron = myTransform.Find("_refs/L_aileronPoint").transform;
		RAileron = myTransform.Find("_refs/R_aileronPoint").transform;
		elevatorActionPoint = myTransform.Find("_refs/elevatorPoint").transform;
		vertStabActionPoint = myTransform.Find("_refs/vertStabPoint").transform;
		Cog = myTransform.Find("Cog").transform;
		// Valid as a local centre of mass because Cog is a direct child of this transform.
		myBody.centerOfMass = Cog.localPosition;
		if(isTailWheel){
			myTransform.Rotate(-15,0,0);
			myTransform.Translate(0,-0.75f,0);
		}
		if(FindObjectOfType<AircraftInfo>().aircraftType == AircraftBuilder.AircraftPadrao.WW2){
			transform.FindChild("Collider").GetChild(0).transform.localPosition = new Vector3(0,1.05f,-1);
			transform.FindChild("Collider").GetChild(0).transform.localScale = new Vector3(1,1,5);
		}

		// Removes any existing AirplaneCollisionTest; AddCollision attaches a new one to Cog after
		// 0.5 s.
		Destroy(FindObjectOfType<AirplaneCollisionTest>());
		Invoke("AddCollision",0.5f);
	}

	/// <summary>
	/// Sizes the trigger box from eixoDistancia. A value of 10 gives a size of (2,1,11.5) centred
	/// at (0,1,1.11), and fighters add 5 to the length and 3 to the centre's z.
	/// </summary>
	private void AddCollision(){
		TGAircraftCreator aircraft = FindObjectOfType<TGAircraftCreator>();
		cogObject = Cog.gameObject;
		cogObject.AddComponent<BoxCollider>().isTrigger = true;
		cogObject.GetComponent<BoxCollider>().size = new Vector3(2,1,aircraft.eixoDistancia * 1.15f);
		cogObject.GetComponent<BoxCollider>().center = new Vector3(0,aircraft.eixoDistancia/10,aircraft.eixoDistancia/9);

		if(FindObjectOfType<AircraftInfo>().aircraftType == AircraftBuilder.AircraftPadrao.Fighter){
			cogObject.GetComponent<BoxCollider>().size = new Vector3(2,1,cogObject.GetComponent<BoxCollider>().size.z + 5);
			cogObject.GetComponent<BoxCollider>().center = new Vector3(0,cogObject.GetComponent<BoxCollider>().center.y,cogObject.GetComponent<BoxCollider>().center.z + 3);
		}

		cogObject.AddComponent<Rigidbody>().isKinematic = true;
		cogObject.GetComponent<Rigidbody>().mass = 0;
		cogObject.AddComponent<AirplaneCollisionTest>();
	}
	
	void FixedUpdate(){
		// Crash rule: while grounded above 100 IAS, a pitch beyond 5 degrees either way combined
		// with a roll beyond 15 degrees either way destroys the aircraft. A pitch of 10 with a
		// roll of 0 does not.
		if(grounded && IAS>100 && !tgDestroy.isDestroyed){
			if(myTransform.rotation.eulerAngles.x>5){
				if(myTransform.rotation.eulerAngles.x<355){
					if(myTransform.rotation.eulerAngles.z>15){
						if(myTransform.rotation.eulerAngles.z<345){
							tgDestroy.DestroyAirplane();
						}

					}
				}
			}
		}

		//FusAero is the velocity on our "plane_glider" eg. our plane Or lets say our Plane without Wings.
		FusAero = myBody.GetPointVelocity(A2.position);
		wingAero = myBody.GetPointVelocity(LAileron.position);
		wingAero2 = myBody.GetPointVelocity(RAileron.position);
		float winAeroY = myTransform.InverseTransformDirection(wingAero).y;
		float winAeroY2 = myTransform.InverseTransformDirection(wingAero2).y;
		FusAero2 = myBody.GetPointVelocity(A1.position);
		
		FusAeroX = myTransform.InverseTransformDirection(FusAero).x;
		FusAeroY = myTransform.InverseTransformDirection(FusAero).y;
		FusAeroY2 = myTransform.InverseTransformDirection(FusAero2).y;
		FusAeroZ = myTransform.InverseTransformDirection(FusAero).z;
		
		Speed = FusAeroZ;
		IAS = (int)(Speed * 1.94f);
		dragCoeff = CurveDrag.Evaluate(IAS) * dragOnMachSpeed;
		
		VerticalSpeed = myBody.velocity.y;

		desloc.x = 0;
		// Opposes vertical motion at A1 and grows with speed. For example, FusAeroY2 of 2,
		// forwardStab of 100 and Speed of 50 give -200 along local up.
		desloc.y = -FusAeroY2 * forwardStab * (Speed/50);
		desloc.z = 0;
		if(!forceLanding){
			
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),A1.position);
			desloc.x = 0;
			// Each wing point gets a force against its own vertical velocity, which damps roll.
			desloc.y = -winAeroY * aileronDamp * (Speed/30);
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),LAileron.position);
			desloc.x = 0;
			desloc.y = -winAeroY2 * aileronDamp * (Speed/30);
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),RAileron.position);
			
			
			desloc.x = 0;
			desloc.y = 0;
			desloc.z = -parasitDrag * dragCoeff;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),Cog.position);
			
			
			// Applies a force at the vertical stabiliser that opposes the sideways velocity
			// measured at A2.
			desloc.x = -FusAeroX * vertStabForce;
			desloc.y = 0;
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),vertStabActionPoint.position);
			
			
			// Equal and opposite forces at the two aileron points roll the aircraft. With
			// aileronForce 1000, an axis of 1 and Speed 80, the left point gets +1000 and the
			// right point gets -1000.
			float L_aileronForceDir = aileronForce * airplaneController.axisAileron * (Speed/80); 
			
			
			desloc.x = 0;
			desloc.y = L_aileronForceDir;
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),LAileron.position);
			
			
			desloc.x = 0;
			desloc.y = -L_aileronForceDir;
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),RAileron.position);

			desloc.x = 0;
			desloc.y = -elevatorForce  * airplaneController.axisElevator * (Speed/elevatorThreshold);
			desloc.z = 0;

			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),elevatorActionPoint.position);
		}
		
		// Reads TGWheelsManager's grounded, not this component's grounded. In the air, the rudder
		// force scales with Speed/20; on the ground, only tail-wheel aircraft get it, at half
		// strength.
		if(!wheelsManager.grounded){
			desloc.x = -rudderForce  * airplaneController.axisRudder * (Speed/20);
			desloc.y = 0;
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),vertStabActionPoint.position);
		}else if(isTailWheel){
			desloc.x = -rudderForce  * airplaneController.axisRudder * (Speed/40);
			desloc.y = 0;
			desloc.z = 0;
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),vertStabActionPoint.position);
		}

		
		// With spoilers, the brake works anywhere; without them, it works only on the ground. In
		// both cases it pushes backward at A2 in proportion to Speed/50.
		if(aerobrakeon){
			if(haveSpoiler){
				desloc.x = 0 ;
				desloc.y = 0;
				desloc.z = -aeroBrake * (Speed/50);
				myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),A2.position);
			}else if(grounded){
				desloc.x = 0 ;
				desloc.y = 0;
				desloc.z = -aeroBrake * (Speed/50);
				myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),A2.position);
			}
		}

		// Sets the steering wheel's local y from the rudder axis, reversed for a tail wheel, and
		// keeps the wheel's x and z angles.
		if(!isTailWheel){
			desloc.x = steerWheel.localEulerAngles.x;
			desloc.y = maxSteerAngle* airplaneController.axisRudder;
			desloc.z = steerWheel.localEulerAngles.z;
			steerWheel.localEulerAngles = desloc;
		}else{
			desloc.x = steerWheel.localEulerAngles.x;
			desloc.y = -(maxSteerAngle* airplaneController.axisRudder);
			desloc.z = steerWheel.localEulerAngles.z;
			steerWheel.localEulerAngles = desloc;
		}

		// alreadyTakeOff becomes true after more than 500 airborne physics steps, which is 10 s at
		// Unity's default 0.02 s step. Touching the ground after that starts a forced landing.
		if(!grounded){
			ctdTakeoff ++;
			if(ctdTakeoff > 500)alreadyTakeOff = true;
		}else{
			if(ctdTakeoff > 0 && alreadyTakeOff){
				ctdTakeoff = 0;
				forceLanding = true;
				adjustXLanding = true;
				adjustZLanding = true;
			}
		}


		// A throttle at or below 0.2 adds the same backward drag as the air brake, and the two
		// forces stack.
		if(throttle<=0.2f){
			desloc.x = 0 ;
			desloc.y = 0;
			desloc.z = -aeroBrake * (Speed/50);
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),A2.position);
		}

		// Each step zeroes vertical and angular velocity, applies the brake and reduces roll by 1%
		// of itself, so a roll of 30 falls to 29.7. The landing ends once the roll is under 10
		// degrees, because step then drops below 0.1. Pitch is never adjusted, because
		// adjustXLanding is cleared at once.
		if(forceLanding){
			ctdTakeoff--;
			myBody.velocity = new Vector3(myBody.velocity.x,0,myBody.velocity.z);
			desloc.x = 0 ;
			desloc.y = 0;
			desloc.z = -aeroBrake * (Speed/50);
			myBody.AddForceAtPosition(myTransform.TransformDirection(desloc),A2.position);
			myBody.angularVelocity = Vector3.zero;
			float movex = transform.localEulerAngles.x;
			float movez = transform.localEulerAngles.z;
			// Maps angles from 0..360 to -180..180 so the sign gives the direction: 350 becomes
			// -10.
			movex = movex > 180 ? movex-360 : movex;
			movez = movez > 180 ? movez-360 : movez;
			float step = Mathf.Abs(movez) / 100;
			auxLanding = transform.localEulerAngles;
			adjustXLanding = false;
			if(adjustZLanding){
				float moveAuxZ = auxLanding.z > 180 ? auxLanding.z - 360 : auxLanding.z;
				auxLanding.z+= moveAuxZ > 0 ? -step :step;
				if(step < 0.1f) adjustZLanding = false;
			}
			transform.localEulerAngles = auxLanding;
			if(!adjustXLanding && !adjustZLanding){
				alreadyTakeOff = false;
				forceLanding = false;
				ctdTakeoff = 0;
			}
		}
	}
	Vector3 auxLanding = Vector3.zero;
	bool adjustXLanding;
	bool adjustZLanding;
	/// <summary>
	/// Copied from AircraftInfo in Start; it decides whether the air brake works while airborne.
	/// </summary>
	bool haveSpoiler;


	/// <summary>
	/// Sets the static correction, so the change affects the altitude of every instance.
	/// </summary>
	public void updateAltimeterCorrection(float value){
		altimeterCorrection = value;
	}
	
	void Update(){
		// Height above the corrected reference, refreshed every rendered frame rather than every
		// physics step.
		altimeterAltitude = myTransform.position.y - altimeterCorrection;
	}
}
