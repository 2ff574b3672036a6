/*
 * Base for cockpit levers: subclasses write a 0–1 movement, and the timer chosen in Init turns it
 * into a rotation or a translation away from the pose captured at Init.
 */
using UnityEngine;
public class LeverCockpit : MonoBehaviour{

    public GameObject aircraft;

    public Vector3 firstLever;
    public Vector3 desloc;
    public float maxLever;
	public float movement;
	public int cockpitType;
	public Vector3 axisTranslate;

    /// <summary>
    /// Boeing and Airbus types rotate about local x and Cessna translates; any other type starts no
    /// timer, so movement is never applied.
    /// </summary>
    public void Init() {

		if(cockpitType == JoystickCockpit.JOYSTICK_BOEING || cockpitType == JoystickCockpit.JOYSTICK_AIRBUS){
			firstLever = gameObject.transform.localEulerAngles;

			InvokeRepeating("updateLeverRotate", 0.01f, 0.01f);
		}else if(cockpitType == JoystickCockpit.JOYSTICK_CESSNA){
			firstLever = gameObject.transform.localPosition;

			InvokeRepeating("updateLeverTranslate", 0.01f, 0.01f);
		}
    }

	void updateLeverTranslate(){

		desloc = gameObject.transform.localPosition;
		
		movement = movement <= 0 ? 0 :movement >= 1 ? 1 : movement ;
		
		// Moves against axisTranslate: maxLever 0.2, axis (0,0,1) and movement 0.5 lower z by 0.1
		// from the rest position.
		desloc.x = firstLever.x - maxLever * movement * axisTranslate.x;
		desloc.y = firstLever.y - maxLever * movement * axisTranslate.y;
		desloc.z = firstLever.z - maxLever * movement * axisTranslate.z;
		gameObject.transform.localPosition = desloc;
	}

	void updateLeverRotate(){

		desloc = gameObject.transform.localEulerAngles;

		// Clamping here lets subclasses add to movement freely without leaving the lever's range.
		movement = movement <= 0 ? 0 :movement >= 1 ? 1 : movement ;

		desloc.x = firstLever.x + maxLever * movement;
		gameObject.transform.localEulerAngles = desloc;
    }
}
