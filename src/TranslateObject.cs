/*
 * Slides this object along its local left at one sixth unit per second.
 */
using UnityEngine;

public class TranslateObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.Translate(Vector3.left * Time.deltaTime/6f);
	}
}
