/*
 * Slides a compass strip sideways with the aircraft heading, polling every 0.05 s for a
 * TGPlaneControl and then updating every 0.2 s from the strip's position when it was found.
 */
using UnityEngine;

public class CSACompassMini : PainelCockpit {
    
    public RectTransform compass0;
    public RectTransform compass1;
    public RectTransform compass2;

    Vector3 firstCompass;
    Vector3 desloc;
    Vector3 newRotation;
    
    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft () {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;
            firstCompass = compass0.localPosition;

            InvokeRepeating("updateCompass", 0.2f, 0.2f);

            CancelInvoke("findAircraft");
        }
    }

    void updateCompass () {

        float x = aircraft.transform.eulerAngles.y;
        float y = x / 360;
        
        desloc = compass0.localPosition;
        // The heading as a fraction of a full turn, times the strip width, moves it left: 90°
        // moves it a quarter width.
        desloc.x = firstCompass.x + (y * compass0.rect.width * -1);
        
        compass0.localPosition = desloc;
    }
}
