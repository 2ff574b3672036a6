/*
 * Spins the object by axis × speed degrees per frame, so the spin speed depends on frame rate.
 */
using UnityEngine;

public class RotateGameObject : MonoBehaviour {
	
	public Vector3 axis;
	public float speed;
	
	void LateUpdate () {
		
		transform.Rotate(axis * speed);
	}
	
}
