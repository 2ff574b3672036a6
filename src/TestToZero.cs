/*
 * While P is held, objeto moves to x and z zero each frame, keeping its height.
 */
using UnityEngine;

public class TestToZero : MonoBehaviour {
	public GameObject objeto;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.P)) {
			objeto.transform.position = new Vector3 (0, objeto.transform.position.y, 0);
		}
	}
}
