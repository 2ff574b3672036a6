/*
 * Turns a vertical-speed needle; once a TGPlaneControl is found, Init stores the start angle and
 * updates run every 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSAVertical : PainelCockpit {

    public RectTransform imgNeedle;

    TGPlaneControl planeControl;

    Vector3 startRotation;
    Vector3 newRotation;

    void Init () {
        // The first update comes 0.05 s later, after startRotation has been stored below.
        InvokeRepeating("updateNeedle", 0.05f, 0.05f);
        startRotation = imgNeedle.localEulerAngles;
    }
    
    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            aircraft = planeControl.gameObject;
            
            Init();
            
            CancelInvoke("findAircraft");
        }
    }

    void updateNeedle () {
        float x = planeControl.VerticalSpeed;
        float max = 40;
        float h = 160;
        // Vertical speed is clamped to ±40 and maps to ±160°, so 10 turns the needle 40° and -40
        // turns it the other way by 160°.
        x = x < -max ? -max : x > max ? max : x;
        float g = x / max;
 
        float newZ = h * g;

        newRotation.z = startRotation.z - newZ;

        imgNeedle.localEulerAngles = newRotation;
    }

}
