/*
 * Each physics step, spins the part around its local forward axis at a rate taken from the parent
 * TGSimpleEngine's rpm. It also stores the engine's output force scaled by efficiencyFactor in
 * outputForce.
 */
using UnityEngine;

public class TGHidroProp : MonoBehaviour {

	public float mass;
	public float radius;
	public float efficiencyFactor;
	public float outputForce;
	public float shaftLength;
	

	public TGSimpleEngine connectedEngine;
	public Rigidbody targetRigidbody;
	public float inertiaMoment;
	public float angularAccel;
	public float deltaRotation;
	

	// Use this for initialization
	void Start () {
		connectedEngine = transform.parent.GetComponent<TGSimpleEngine>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		inertiaMoment = mass*(radius*radius);
		// For example, 955 rpm gives a deltaRotation of about 100, so the part turns about 100
		// degrees per second.
		deltaRotation = connectedEngine.rpm / 9.549f;
		outputForce = connectedEngine.outputForce * efficiencyFactor;
		transform.Rotate (Vector3.forward, deltaRotation * Time.deltaTime);
	}
}
