/*
 * Pins the object's world height to oceanHeight every frame and leaves x and z free.
 */
using UnityEngine;

public class TGFixedOceanHeight : MonoBehaviour {
	public float oceanHeight;
	void Update () {
		var temp = transform.position;
		temp.y = oceanHeight;
		transform.position = temp;
	}
}
