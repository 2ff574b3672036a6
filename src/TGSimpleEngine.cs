/*
 * A simple engine. Each physics step the torque added to it (addedTorque, raised by
 * TGEngineStarter) speeds it up and friction slows it, so rpm settles at addedTorque / friction.
 * outputForce grows with rpm; TGHidroProp turns with rpm and passes the force on.
 */
using UnityEngine;

public class TGSimpleEngine : MonoBehaviour {
	/**Share of the rpm lost per second**/
	public float friction;
	/**Force per rpm**/
	public float forceFactor;
	public float rpm;
	public float addedTorque;
	public float outputForce;

	void FixedUpdate () {
		rpm += (addedTorque - rpm * friction) * Time.deltaTime;
		outputForce = rpm * forceFactor;
	}
}
