/*
 * Turns an airspeed needle from its starting angle, polling every 0.05 s for a TGPlaneControl and
 * then updating every 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSASpeed : PainelCockpit {

    public RectTransform imgNeedle;

    TGPlaneControl planeControl;

    Vector3 startRotation;
    Vector3 newRotation;

    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            aircraft = planeControl.gameObject;

            InvokeRepeating("updateNeedle", 0.05f, 0.05f);
            
            startRotation = imgNeedle.localEulerAngles;

            CancelInvoke("findAircraft");
        }
    }

    void updateNeedle () {

        float x = planeControl.IAS;
        float max = 250;
        x = x >= max ? max : x;
        // IAS is capped at 250 and turns the needle 1.25° per unit, so 100 turns it 125° from rest
        // and 250 turns it 312.5°.
        float pMedido = (312.5f / max) * x;

        newRotation.z = startRotation.z - pMedido;
        
        imgNeedle.localEulerAngles = newRotation;
    }
}
