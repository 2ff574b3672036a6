/*
 * Holds one wheel's tuning and per-step outputs while TGWheelsManager does all the work. The
 * manager casts down from suspensionAnchor and writes hit, onGround, compression, rpm and
 * sideSlip. It also uses playAudio so the touchdown screech plays once per landing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TGWheel : MonoBehaviour {
	public AnimationCurve frictionCurve;
	public AnimationCurve tractionCurve;
	public float tireGrip;
	// wheels parts
	public Transform suspensionAnchor;
	public Transform suspensionArm;
	//wheels propierties
	public float radius;
	public float suspensionRun;
	public float damp;
	public float suspensionForce;
	public float brakeForce;
	//externals propierties
	public float wheelMass;
	public float deltaRpm;
	//output internals propierties
	public float wheelInertia;
	
	//outputs
	public RaycastHit hit;
	public Vector3 pointVelocity;
	public float pvX;
	public float pvZ;
	public float sideSlip;
	public bool onGround;
	public float rpm;
	public float trpm;
	public float rpmDiff;
	public float compression;
    public AudioSource audioSource;
    public bool playAudio;
}
