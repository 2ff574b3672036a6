/*
 * Start assigns each rig its index, inits it and selects the third rig; number keys 1, 2, … pick
 * rigs by position. Selecting disables every rig before enabling the chosen one, so shared flags
 * end up as the new rig sets them.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	//cenarios de cameras
	public GameObject[] order;
	
	public Camera mainCamera;
	
	void Start () {
		for (int i=0; i<order.Length; i++) {
			AircraftCamera ac = order[i].GetComponent<AircraftCamera>();
			ac.index = i;
			// Whichever runs second, this call or the rig's own Start, returns early through
			// alreadyInited.
			ac.init();
		}

		setMainCameraToCameraIndex(2);
	}
	
	void Update () {
		for (int i=0; i<order.Length; i++) {
			if (Input.GetKeyDown(""+(i+1))) {
				setMainCameraToCameraIndex(i);
			}				
		}
	}
	
	public void setMainCameraToCameraIndex(int index) {
		
		for (int i=0; i<order.Length; i++) {
			AircraftCamera camera = order[i].GetComponent<AircraftCamera>();
			camera.disable();
			camera.gameObject.SetActive(false);
		}
		
		// The main camera rides on the chosen rig at zero local position and rotation.
		mainCamera.gameObject.transform.parent = order[index].transform;
		mainCamera.transform.localPosition = Vector3.zero;
		mainCamera.transform.localEulerAngles = Vector3.zero;
		
		for (int i=0; i<order.Length; i++) {
			AircraftCamera camera = order[i].GetComponent<AircraftCamera>();
			if (i == index) {
				camera.gameObject.SetActive(true);
				camera.enable();
			}
		}
	}

	
}
