/*
 * Spins a wheel each physics step at a rate set by aircraft speed, greatly slowed once the
 * aircraft is higher than y 3.
 */
using UnityEngine;
public class RotatingWheels : MonoBehaviour {

	private Vector3 rotation;

	public Vector3 axis = new Vector3(1, 0, 0);

	public TGPlaneControl planeControl;

	public bool reverse;

	public GameObject aircraft;

	void Start () {
		rotation = new Vector3(0, 0, 0);
	}

	void FixedUpdate(){

		if(planeControl == null){
			return;
		}

		float yPos = aircraft.transform.position.y;

		float speed = planeControl.Speed;
		float speedIn = speed / 100;
		float angleRotation = 30;

		// Speed is capped at 100: speed 50 gives 0.5 * 30 = 15 degrees per step on the ground and
		// 0.6 above y 3.
		speedIn = speedIn > 1 ? 1 : speedIn;

		rotation.x =(reverse ? -1 : 1)* speedIn * angleRotation;
		rotation.x = yPos > 3 ? rotation.x / 25 : rotation.x;

		rotation.y =(reverse ? -1 : 1)* speedIn * angleRotation;
		rotation.y = yPos > 3 ? rotation.y / 25 : rotation.y;

		rotation.z =(reverse ? -1 : 1)* speedIn * angleRotation;
		rotation.z = yPos > 3 ? rotation.z / 25 : rotation.z;

		// axis masks which local axes turn; the default (1,0,0) spins only about x.
		rotation.x = rotation.x * axis.x;
		rotation.y = rotation.y * axis.y;
		rotation.z = rotation.z * axis.z;

		transform.Rotate(rotation);
	}
}
