/*
 * Sets up the aircraft at start. Each wheel after the first whose local x is exactly 0 is moved to
 * local height 0.03, and the TGMouseOrbit on the CameraOrbit object is set to distance 15.
 */
using UnityEngine;

public class TGRedBaron : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		TGWheelsManager wheelsManager =  this.GetComponent<TGWheelsManager>();
		
		for(int wByWheel=1;wByWheel<wheelsManager.wheels.Length;wByWheel++){
			if(wheelsManager.wheels[wByWheel].transform.localPosition.x==0){
				
				wheelsManager.wheels[wByWheel].transform.localPosition = new Vector3(wheelsManager.wheels[wByWheel].transform.localPosition.x, 0.03f, wheelsManager.wheels[wByWheel].transform.localPosition.z);
			}
		}
		
		
		CameraOrbit camOrbit = (CameraOrbit)GameObject.FindObjectOfType(typeof(CameraOrbit));
		TGMouseOrbit mouseCam = camOrbit.GetComponent<TGMouseOrbit>();
		mouseCam.distance = 15;
	}
}
