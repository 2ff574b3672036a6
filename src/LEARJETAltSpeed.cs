/*
 * Drives a display with scrolling speed and altitude tapes and labels, a heading card with a
 * numeric heading, and an attitude image that tilts with bank and slides with pitch. Start only
 * polls every 0.05 s for a TGPlaneControl. Once one is found, Init zeroes the attitude image,
 * records its rest pose, and starts 0.1 s timers for the tapes and attitude and a 0.2 s timer for
 * the compass.
 */
using UnityEngine;
using UnityEngine.UI;

public class LEARJETAltSpeed : PainelCockpit {

    public RectTransform speedRect;
    public RectTransform altimeterRect;

    public Text[] labelSpeed;
    public Text[] labelAltitude;

    public Text altimeter;
    public Text speed;
    public Text compLabel;
    
    public RectTransform compass;
    public RectTransform imageInclinometer;

    TGPlaneControl planeControl;
    Vector3 desloc;

    int ctdSpeed = 0;
    int ctdAltitude = 0;

    Vector3 startRotation;
    Vector3 startPosition;
    Vector3 newRotation;
    Vector3 newPosition;

    float maxDeslocY;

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

    void Init () {
        imageInclinometer.localPosition = Vector3.zero;
        imageInclinometer.localEulerAngles = Vector3.zero;

        startPosition = imageInclinometer.localPosition;
        startRotation = imageInclinometer.localEulerAngles;

        newRotation = startRotation;
        newPosition = startPosition;

        // Pitch travel is half the image width in either direction.
        maxDeslocY = imageInclinometer.rect.width / 2f;

        InvokeRepeating("atualizarSpeed", 0.1f, 0.1f);

        InvokeRepeating("updateInclinometer", 0.1f, 0.1f);

        InvokeRepeating("updateCompass", 0.2f, 0.2f);
    }

    void updateCompass () {
        desloc = compass.transform.localEulerAngles;
        desloc.z = aircraft.transform.eulerAngles.y;
        compass.transform.localEulerAngles = desloc;

        int heading = (int) aircraft.transform.eulerAngles.y; 
        compLabel.text = heading + "";
    }

    void updateInclinometer () {
        // Subtracting the roll counter-rotates the image against the bank.
        newRotation.z = startRotation.z - aircraft.transform.localEulerAngles.z;
        newPosition.y = startPosition.y;

        float x = aircraft.transform.localEulerAngles.x;
        // Pitch over 180 is folded negative, so 350 becomes -10 and slides the image by -10/180 of
        // maxDeslocY.
        x = x > 180 ? x - 360 : x;
        x /= 180;

        newPosition.y = maxDeslocY * x;

        imageInclinometer.localEulerAngles = newRotation;
        imageInclinometer.localPosition = newPosition;
    }

    void atualizarSpeed () {
        ctdSpeed = planeControl.IAS;
        ctdAltitude = (int) planeControl.altimeterAltitude;

        speed.text = "" + ctdSpeed;
        altimeter.text = "" + ctdAltitude;

        float x = ctdSpeed * 2;
        desloc = speedRect.localPosition;
        // Two tape units per knot, wrapped by the tape height so the image repeats.
        desloc.y = -x % speedRect.rect.height;

        speedRect.localPosition = desloc;

        int m = 100; // 100 m por digito
        // The integer doubling comes before the division by 10, so altitude 1000 becomes 200 tape
        // units.
        float x1 = ctdAltitude * 2 / (m/10f);
        desloc = altimeterRect.localPosition;
        desloc.y = -x1 % altimeterRect.rect.height;

        altimeterRect.localPosition = desloc;

        for (int i = 0; i < labelSpeed.Length; i++) {
            desloc = labelSpeed[i].rectTransform.localPosition;
            // Labels are spaced 40 apart around index 2 and shift by the remainder: speed 135
            // gives 270 % 40 = 30, putting label 2 at -30.
            desloc.y = -(x % 40f) + (i - 2) * 40f;

            labelSpeed[i].rectTransform.localPosition = desloc;

            int a = 20;
            // Speed is floored to a multiple of 20 and labels step 20 from it: 135 gives 120, so
            // labels 0 to 4 show 80, 100, 120, 140 and 160, and negatives print blank.
            int t1 = (int) (ctdSpeed / (float) a) * 20;
            float t2 = (t1 - (40 - i * 20)) / 10f;
            int t3 = (int) t2 * 10;

            if (!isOnCockpit) {
                if (t3 >= 0) {
                    labelSpeed[i].text = "" + t3;
                }
                else {
                    labelSpeed[i].text = " ";
                }
            }

            desloc = labelAltitude[i].rectTransform.localPosition;
            desloc.y = -(x1 % 40f) + (i - 2) * 40f;

            labelAltitude[i].rectTransform.localPosition = desloc;

            // Altitude labels are computed and written only when isOnCockpit is false: altitude
            // 1000 floors to 1000 and the labels step 200, from 600 on label 0 to 1400 on label 4.
            if (!isOnCockpit) {
                int b = 200; // 200 m por digito
                int t11 = (int) (ctdAltitude / (float) b) * 200;
                float t22 = t11 - (400 - i * 200);
                int t33 = (int) t22;

                labelAltitude[i].text = "" + t33;
            }
        }
    }
}
