/*
 * Rotates a compass image so its z angle equals the aircraft heading, every 0.05 s once a
 * TGPlaneControl is found; the image's other angles stay as they were at that moment.
 */
using UnityEngine;

public class CSACompass : PainelCockpit {

    public RectTransform compass;

    Vector3 newRotation;
    
    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft () {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;

            newRotation = compass.localEulerAngles;

            InvokeRepeating("updateCompass", 0.05f, 0.05f);

            CancelInvoke("findAircraft");
        }
    }

    void updateCompass () {
        newRotation.z = aircraft.transform.eulerAngles.y;
        compass.localEulerAngles = newRotation;
    }
}
