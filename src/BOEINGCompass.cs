/*
 * Rotates a compass image to the aircraft heading and shows that heading as a whole number; it
 * polls every 0.05 s until a TGPlaneControl exists, then updates on its own 0.05 s timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BOEINGCompass : PainelCockpit {

    public RectTransform compass;
    public Text direction;

    Vector3 newRotation;

    void Start () {
        newRotation = compass.localEulerAngles;

        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;

            InvokeRepeating("updateCompass", 0.05f, 0.05f);

            CancelInvoke("findAircraft");
        }
    }

    void updateCompass () {
        newRotation.z = aircraft.transform.eulerAngles.y;
        compass.localEulerAngles = newRotation;

        // The cast truncates, so a heading of 359.7 shows 359.
        direction.text = "" + (int) aircraft.transform.eulerAngles.y;
    }
}
