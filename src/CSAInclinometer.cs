/*
 * Moves an attitude background image with the aircraft: it counter-rotates against bank and slides
 * vertically with pitch. Once a TGPlaneControl is found, the image is reset to zero position and
 * rotation, which becomes its rest pose, and updates run every 0.1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class CSAInclinometer : PainelCockpit {
    
    public RectTransform imageBackground;
    
    Vector3 startRotation;
    Vector3 startPosition;
    Vector3 newRotation;
    Vector3 newPosition;

    float maxDeslocY;

    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;

            imageBackground.localPosition = Vector3.zero;
            imageBackground.localEulerAngles = Vector3.zero;

            startPosition = imageBackground.localPosition;
            startRotation = imageBackground.localEulerAngles;

            newRotation = startRotation;
            newPosition = startPosition;

            maxDeslocY = imageBackground.rect.width / 2f;
            
            InvokeRepeating("updateInclinometer", 0.1f, 0.1f);

            CancelInvoke("findAircraft");
        }
    }

    void updateInclinometer () {
        newRotation.z = startRotation.z + (-aircraft.transform.localEulerAngles.z);
        newPosition.y = startPosition.y;

        float x = aircraft.transform.localEulerAngles.x;
        // Pitch over 180 is folded negative, so 350 becomes -10 and moves the image -10/180 of
        // half its width.
        x = x > 180 ? x - 360 : x;
        x /= 180;

        newPosition.y = maxDeslocY * x;

        imageBackground.localEulerAngles = newRotation;
        imageBackground.localPosition = newPosition;
    }
}
