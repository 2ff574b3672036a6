/*
 * Fly-by view. Once detached from its parent, the camera jumps every 15 seconds to one of five
 * offsets. Each frame it matches the aircraft's height plus that offset, faces the aircraft and
 * drifts sideways.
 */
using UnityEngine;

public class CameraFlyBy : AircraftCamera {
	public float aircraftSize;
	public Transform oldParent;
	
	private int indice;
	private float oldFieldOfView;
	private bool isEnable;
	
	public GameObject aircraft;
	private Camera cam;
	private GameCamera gameCam;
	public Vector3 newPosition = Vector3.zero;

	private Vector3[] lstPositions = new Vector3[5];
	private int[] lstSpeeds = new int[5];
	
	public float speed = 1;
	
	public override void init() {
		if (alreadyInited()) return;
		oldParent = transform.parent;
		// Offsets scale with the aircraft: above size 20 the unit is 16, so slot 0 becomes (192,
		// 16, 160); otherwise the unit is 6, giving (72, 6, 60).
		float min = (aircraftSize>20?16:6);
		
		lstPositions[0] = new Vector3(12*min, 1*min, 10*min);
		lstPositions[1] = new Vector3(-12*min, 2*min, -10*min);
		lstPositions[2] = new Vector3(12*min, 2*min, -12*min);
		lstPositions[3] = new Vector3(-13*min, 1*min, 12*min);
		lstPositions[4] = new Vector3(13*min, 3*min, 12*min);
		
		lstSpeeds[0] = 0;
		lstSpeeds[1] = 1;
		lstSpeeds[2] = -5;
		lstSpeeds[3] = 1;
		lstSpeeds[4] = -2;
		
		indice = 0;
		
		findCamera();
	}
	
	private void findCamera() {
		gameCam = FindObjectOfType<GameCamera>();
		if (gameCam != null) {
			cam = gameCam.GetComponent<Camera>();
		}
	}

	void LateUpdate () {
		if (isEnable) {
			// A negative indice reads slot 0. The drift is speed/10 along the local right each
			// frame, so slot 2 moves 0.5 units left per frame.
			speed = lstSpeeds[indice<=0?0:indice];
			
			transform.position = new Vector3(transform.position.x,
											 aircraft.transform.position.y + lstPositions[indice].y,
											 transform.position.z);

			transform.LookAt(aircraft.transform);
			transform.Translate(Vector3.right*speed/10f);
		}
	}

	private void updatePosition () {
 		int oldIndice = indice;
		// Up to ten random draws look for a slot other than the current one; after ten misses the
		// slot stays the same.
		for (int i = 0; i < 10; i++)
		{
			if (oldIndice == indice)
			{
				indice = Random.Range(0, lstPositions.Length);
				
				if (indice != oldIndice)
					break;
			}
		}
		// With the parent cleared by enable, this local position is a world position; the method
		// then reschedules itself until disable cancels it.
		gameObject.transform.localPosition = lstPositions[indice];

		Invoke("updatePosition", 15);
	}
	
	public override void enable() {
		if (cam == null) findCamera();
		
		oldFieldOfView = gameCam.standartFieldOfView;
		gameCam.standartFieldOfView = 10;
		isEnable = true;
		indice = 0;
		
		transform.parent = null;
		updatePosition();
	}
	
	public override void disable() {
		// The field of view is restored only when the saved value exceeds 10, so an unsaved 0 is
		// never written back.
		if (oldFieldOfView > 10) {
			if (cam == null)
				findCamera();
			
			gameCam.standartFieldOfView = oldFieldOfView;
		}
		indice = -1;		
		isEnable = false;
		
		CancelInvoke("updatePosition");
	}
}
