/*
 * Simulates landing-gear contact only near the ground. Each physics step with altimeter altitude
 * 10 or less and the gear down, it casts a ray down from every wheel anchor. On a hit it pushes
 * the body with a curve-shaped spring, vertical damping, side grip and brakes at the contact
 * point. It also sets grounded for TGPlaneControl and the sound component, and on first contact
 * after being airborne it plays the wheel's screech and spawns tyre smoke. Sound and smoke stay
 * disabled until the aircraft has been seen airborne, which is checked every 5 s.
 */
using UnityEngine;


public class TGWheelsManager : MonoBehaviour {
	public AnimationCurve compressionCurve;
	public TGWheel[] wheels;
	public LayerMask collisionLayers;
	/// <summary>
	/// Set through setGearState; while false, FixedUpdate applies no wheel forces.
	/// </summary>
	private bool gearDown = true;
	
	// Smoke appear in hit earth	
	public Transform touchSmoke;
	[HideInInspector]
	public TerrainScript terrainScript;
	private GameObject roadSmokePrefab;

    // ignora os barulhos iniciais
    private bool canMakeSoundAndSmoke = false;

    [HideInInspector]
    public float positionFloorY = 0;

    public bool grounded;
	public TGInputsManager inputs;
	public TGPlaneControl planeControl;
	public Rigidbody myBody;
    private Transform posFrontWheel;
    private Transform posLeftWheel;
    private Transform posRightWheel;
	private Vector3 desloc;

    float oldDamp;

	// Use this for initialization
	void Start () {
		inputs = GetComponent<TGInputsManager>();
		planeControl = GetComponent<TGPlaneControl>();
		myBody = GetComponent<Rigidbody>();
		terrainScript = GameObject.FindObjectOfType<TerrainScript>();

        AircraftInfo info = GetComponent<AircraftInfo>();

        AudioClip screechSound = (AudioClip)Resources.Load("AircraftCreator/Sounds/USIM_Touch");
		// The Jato type gets the big smoke prefab and every other type the small one. Both prefabs
		// and the screech clip are loaded from Resources paths.
		roadSmokePrefab = (info.aircraftType == AircraftBuilder.AircraftPadrao.Jato) ? (GameObject) Resources.Load("AircraftCreator/CommonItens/PARTICLE_ROAD_BIG") : (GameObject) Resources.Load("AircraftCreator/CommonItens/PARTICLE_ROAD_SMALL");

        for (int i = 0; i < wheels.Length; i++) {
			TGWheel myWheel = wheels[i];
			myWheel.rpm = 0;
			myWheel.trpm = 0;
			myWheel.deltaRpm = 0;
            // Every wheel must carry an AudioSource, and its clip is replaced with the shared
            // screech clip.
            myWheel.audioSource = myWheel.GetComponent<AudioSource>();
            myWheel.audioSource.clip = screechSound;

            // oldDamp ends up holding the last wheel's damp, and setDampLanding later writes that
            // single value to every wheel.
            oldDamp = myWheel.damp;

    }

            posFrontWheel = info.posWheelFront;
            posLeftWheel = info.posWheelLeft;
            posRightWheel = info.posWheelRight;

            // The first check runs after 5 s and then every 5 s.
            InvokeRepeating("turnSmokeOn", 5, 5);
	}	

    private void turnSmokeOn()
    {
        // Enabling only after the aircraft has been airborne keeps a start on the runway from
        // triggering screech and smoke. The poll then cancels itself.
        if (!grounded)
        {
            this.canMakeSoundAndSmoke = true;

            this.CancelInvoke("turnSmokeOn");
        }
    }

	/// <summary>
	/// Deactivates or activates every wheel object and gates FixedUpdate through gearDown.
	/// </summary>
	public void setGearState(bool down)
	{
		gearDown = down;
		for (int i = 0; i < wheels.Length; i++) {
			wheels[i].gameObject.SetActive(gearDown);
		}	
	}
    
    private void FixedUpdate () {
		// Above altitude 10 the whole wheel step is skipped, so grounded and the wheel outputs
		// keep their last values.
		if (planeControl.altimeterAltitude > 10) {
            return;
        }

		if (!gearDown) {
			return;
		}
		
		for (int i = 0; i < wheels.Length; i++) {
			TGWheel wheel = wheels[i];
			Vector3 suspensionDirection = wheel.suspensionAnchor.TransformDirection(Vector3.down);
			
			// Target rpm is speed over the tyre's circumference; for example, speed 30 with radius
			// 0.5 gives about 9.55. It is overwritten by rpm on contact.
			wheel.trpm = planeControl.Speed / (3.14f*(wheel.radius*2));
			
			// The ray reaches radius plus suspensionRun, so a hit means the tyre is within the
			// suspension's full extension of the ground.
			if (Physics.Raycast(wheel.suspensionAnchor.position, suspensionDirection, out wheel.hit, wheel.radius+wheel.suspensionRun, collisionLayers)) {
         

                grounded = true;

                // playAudio is set whenever a wheel misses the ground, so screech and smoke fire
                // once, on the first hit after leaving it.
                if (wheel.playAudio && canMakeSoundAndSmoke)
                {
                    wheel.audioSource.Play();
                    wheel.playAudio = false;

                    Transform pos = null;

                    //criando fumaca de derrapagem
                    if (wheel.name.ToLower().IndexOf("front") >= 0)
                    {
                        pos = posFrontWheel;
                    }
                    else if (wheel.name.ToLower().IndexOf("left") >= 0) { 
                        pos = posLeftWheel;
                    }
                    else
                    {
                        pos = posRightWheel;
                    }
                    GameObject touchSmoke = GameObject.Instantiate(roadSmokePrefab, pos.position, pos.localRotation);
                    // Parented under the terrain object rather than the aircraft, so the smoke
                    // stays with the ground.
                    touchSmoke.transform.parent = terrainScript.transform;
                }

				
				positionFloorY = wheel.hit.point.y;
				wheel.onGround = true;
				//Calculating the velocity of the wheel
				wheel.pointVelocity = myBody.GetPointVelocity(wheel.hit.point);
				
				wheel.pvX = wheel.pointVelocity.x;
				wheel.pvZ = wheel.pointVelocity.z;
				// swd and bwd are the sideways and forward parts of the contact velocity, measured
				// in the suspension arm's frame.
				float swd = wheel.suspensionArm.InverseTransformDirection(wheel.pointVelocity).x;
				float bwd = wheel.suspensionArm.InverseTransformDirection(wheel.pointVelocity).z;
				
				// sideSlip is in degrees, and the 0.5 keeps the angle defined at rest. For
				// example, swd 1 with bwd 0.5 gives 45.
				wheel.sideSlip = Mathf.Atan2(swd, 0.5f + bwd)*Mathf.Rad2Deg;
				
				//How much the suspension is compressed. 1 is uncompressed
				wheel.compression = Mathf.InverseLerp(1f, 0f, wheel.hit.distance/(wheel.suspensionRun + wheel.radius));
				
				//Calculating suspension force
				float compressionForce = compressionCurve.Evaluate(wheel.compression);
				// The spring pushes along world up regardless of the aircraft's tilt, scaled by
				// the curve value at this compression times suspensionForce.
				Vector3 suspensionForce = Vector3.up * compressionForce * wheel.suspensionForce;
				
				//Calculating damping force
				Vector3 newWv = myBody.GetPointVelocity(wheel.suspensionAnchor.position);
				// Only the vertical part of the anchor's velocity is kept, so damping opposes
				// bouncing and not rolling.
				newWv.z = newWv.x = 0;
				Vector3 dampingForce = newWv * -wheel.damp;
				
				//Calculating side force
				float friction = wheel.frictionCurve.Evaluate(wheel.sideSlip * Mathf.Clamp01(0.5f + bwd));
				float gripSlip = wheel.tireGrip * friction;
				
				//Adding the forces at the position of the wheel
				myBody.AddForceAtPosition(suspensionForce*10 + dampingForce*10, wheel.hit.point);
				
				//######## BRAKE
				
				wheel.wheelInertia = (wheel.wheelMass * (wheel.radius*wheel.radius)) / 2;
				// rpm is forward speed over circumference times 60; for example, bwd 10 with
				// radius 0.5 gives about 191.
				wheel.rpm = (bwd / (3.14f*(wheel.radius*2))) * 60;	
				
				//Degrade the force more with the velocity
				float velocity = Mathf.Clamp01(bwd);
				// Braking fades below forward speed 1 and is zero when rolling backward. For
				// example, bwd 0.5 with full wheelBrake gives half of brakeForce.
				float brakeForce = wheel.brakeForce * velocity * inputs.wheelBrake * Mathf.Clamp01(bwd*10);
				
				if (inputs.player) {
					// Side grip and braking act only on a player-controlled aircraft, along the
					// anchor's negative x and z, with braking scaled by 10.
					myBody.AddForceAtPosition(wheel.suspensionAnchor.TransformDirection(new Vector3(-gripSlip, 0, -brakeForce*10)), wheel.hit.point);			
				}
				
                

                if (bwd <0)
                {
					desloc = wheel.suspensionArm.localPosition;
					desloc.y = -wheel.hit.distance - wheel.suspensionRun - wheel.radius;
				}
				
				wheel.trpm = wheel.rpm;			
				
				
			} else {
				wheel.onGround = false;
                wheel.playAudio = true;


				// An airborne wheel spins down slowly toward zero.
				wheel.rpm = Mathf.Lerp(wheel.rpm, 0, Time.deltaTime/4);
				
				desloc = wheel.suspensionArm.localPosition;
				desloc.y = wheel.radius;
				
				// grounded clears only when wheels 0 and 1 are both off the ground, so array order
				// matters and at least two wheels are required.
				if (!wheels[0].onGround && !wheels[1].onGround) {
					grounded = false;
				}
			}
			

			// This is pushed after every wheel, so TGPlaneControl ends the step with the state
			// left by the last wheel.
			planeControl.grounded = grounded;
		}
	}

    /// <summary>
    /// Landing mode sets every wheel's damping to ten times oldDamp, and false restores oldDamp.
    /// </summary>
    public void setDampLanding(bool landing)
    {
        if (landing)
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].damp = this.oldDamp * 10;
            }
        } else
        {
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i].damp = this.oldDamp;
            }
        }
    }
}
