/*
 * Turns two altimeter needles from the altitude, polling every 0.05 s for a TGPlaneControl and
 * then updating every 0.05 s from the unit needle's starting z angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSAAltimeter : PainelCockpit {

    public RectTransform imgNeedleUnit;
    public RectTransform imgNeedleHundreds;

    TGPlaneControl planeControl;

    Vector3 startRotation;
    Vector3 newRotationUnit;
    Vector3 newRotationHundreds;

    float y;

    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            aircraft = planeControl.gameObject;

            InvokeRepeating("updateNeedle", 0.05f, 0.05f);
            
            startRotation = imgNeedleUnit.localEulerAngles;

            CancelInvoke("findAircraft");
        }
    }

    void updateNeedle () {

        y = planeControl.altimeterAltitude;
        y = y < 0 ? 0 : y;

        // Negative altitude reads as 0. The unit needle turns 180° per 50 units and the other a
        // tenth as fast, so 75 turns them 270° and 27°.
        newRotationUnit.z = startRotation.z - (y * 180 / 50);
        newRotationHundreds.z = startRotation.z - (y * 180 / 50 / 10);
        
        imgNeedleUnit.localEulerAngles = newRotationUnit;
        imgNeedleHundreds.localEulerAngles = newRotationHundreds;
    }
}
