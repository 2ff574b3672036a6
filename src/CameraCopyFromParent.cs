/*
 * On each physics step, copies the game camera's field of view onto this camera, and its near
 * plane too when copyNear is set.
 */
using UnityEngine;

public class CameraCopyFromParent : MonoBehaviour {
	public bool copyNear = false;
	private Camera camParent;
	private Camera myCam;
	public float percent = 1f;
	
	void Start() {
		myCam = GetComponent<Camera>();
		camParent = FindObjectOfType<GameCamera>().gameCamera;
	}
	
	void FixedUpdate () {
		// Example: a parent far plane of 20000 with percent 0.1 gives 2000.
		myCam.farClipPlane = Mathf.Clamp(camParent.farClipPlane*percent, 500, 50000);
		myCam.fieldOfView = camParent.fieldOfView;
		if (copyNear) myCam.nearClipPlane = camParent.nearClipPlane;
	}
}
