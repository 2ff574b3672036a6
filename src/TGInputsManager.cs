/*
 * Reads player input each frame into public fields for other components, but only while occupied
 * and player are both true; otherwise the fields keep their last values. The a key flips autoTrim
 * and the engineToggle button flips engineOn. While autoTrim is set, trimauto follows trimCurve
 * evaluated at IAS.
 */
using UnityEngine;

public class TGInputsManager : MonoBehaviour {
	
	public bool occupied;
	public bool player;
	
	public float shipRudder;
	public float slats;
	public float swept;
	public float steering;
	public float trim;
	public float trimauto;
	public float wheelBrake;
	public bool autoTrim;
	public AnimationCurve trimCurve;
	public TGPlaneControl planeControl;
	public AirplaneController airplaneController;
	public bool engineOn;
	
	// Use this for initialization
	void Start () {
		planeControl = GetComponent<TGPlaneControl>();
		airplaneController = GetComponent<AirplaneController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (occupied && player) {
			
			
			// GetKeyDown is true for only one frame, so each press flips autoTrim exactly once.
			if(Input.GetKeyDown("a") && autoTrim)
			{ 
				autoTrim = false;
			}
			else if(Input.GetKeyDown("a") && !autoTrim)
			{
				autoTrim = true;
			}
			
			
			if(autoTrim)
			{
				trimauto = trimCurve.Evaluate(planeControl.IAS);
			}
			
			shipRudder = Input.GetAxis("shipRudder");
			
			// slats and swept ease toward their axes by the factor deltaTime*3. Afterwards slats
			// is floored at 0, so negative axis input has no effect on it.
			slats = Mathf.Lerp(slats, Input.GetAxis("slats"), Time.deltaTime * 3);
			swept = Mathf.Lerp(swept, Input.GetAxis("swept"), Time.deltaTime * 3);
			
			if (slats < 0) {
				slats = 0;
			}
			
			
			wheelBrake = Input.GetAxis("wheelBrake");
			
			if (Input.GetButtonDown("engineToggle") && !engineOn) {
				engineOn = true;
			} else if (Input.GetButtonDown("engineToggle") && engineOn) {
				engineOn = false;
			}
		}
	}
}
