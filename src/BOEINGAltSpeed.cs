/*
 * Drives a display with scrolling speed and altitude tapes and labels, a heading card, and an
 * attitude image that tilts with bank and slides with pitch. Start zeroes the attitude image,
 * records that pose, then polls every 0.05 s for a TGPlaneControl. Once one is found, two 0.1 s
 * timers take over, and both assume aircraft and planeControl are already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BOEINGAltSpeed : PainelCockpit {

    public RectTransform speedRect;
    public RectTransform altimeterRect;

    public Text[] labelSpeed;
    public Text[] labelAltitude;

    public Text altimeter;
    public Text speed;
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
        imageInclinometer.localPosition = Vector3.zero;
        imageInclinometer.localEulerAngles = Vector3.zero;

        startPosition = imageInclinometer.localPosition;
        startRotation = imageInclinometer.localEulerAngles;

        newRotation = startRotation;
        newPosition = startPosition;

        maxDeslocY = imageInclinometer.rect.width / 2f;
        
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft() {
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            aircraft = planeControl.gameObject;
            InvokeRepeating("atualizarSpeed", 0.1f, 0.1f);
            InvokeRepeating("updateInclinometer", 0.1f, 0.1f);

            CancelInvoke("findAircraft");
        }
    }

    void updateInclinometer () {
        newRotation.z = startRotation.z - aircraft.transform.localEulerAngles.z;
        newPosition.y = startPosition.y;

        float x = aircraft.transform.localEulerAngles.x;
        // Euler x runs 0 to 360, so values over 180 are folded negative: 350 becomes -10, which
        // moves the image -10/180 of half its width.
        x = x > 180 ? x - 360 : x;
        x /= 180;

        newPosition.y = maxDeslocY * x;

        imageInclinometer.localEulerAngles = newRotation;
        imageInclinometer.localPosition = newPosition;
    }

    void atualizarSpeed () {
        ctdSpeed = planeControl.IAS;
        ctdAltitude = (int) planeControl.altimeterAltitude;
        
        desloc = compass.transform.localEulerAngles;
        desloc.z = aircraft.transform.eulerAngles.y;
        compass.transform.localEulerAngles = desloc;

        speed.text = "" + ctdSpeed;
        altimeter.text = "" + ctdAltitude;

        float x = ctdSpeed * 2;
        desloc = speedRect.localPosition;
        desloc.y = -x % speedRect.rect.height;
        
        speedRect.localPosition = desloc;

        int m = 100; // 100 m por digito
        // ctdAltitude*2 is integer maths before the division by 10, so altitude 1000 gives 200
        // tape units.
        float x1 = ctdAltitude * 2 / (m/10f);
        desloc = altimeterRect.localPosition;
        desloc.y = -x1 % altimeterRect.rect.height;

        altimeterRect.localPosition = desloc;

        for (int i = 0; i < labelSpeed.Length; i++) {
            desloc = labelSpeed[i].rectTransform.localPosition;
            // Labels sit 40 units apart, centred on index 2, and shift by the remainder: speed 135
            // gives x = 270 and 270 % 40 = 30, so label 0 sits at -110.
            desloc.y = -(x % 40f) + (i - 2) * 40f;

            labelSpeed[i].rectTransform.localPosition = desloc;

            int a = 20;
            // Speed is floored to a multiple of 20 and each label steps 20 from it: 135 gives t1 =
            // 120, so labels 0, 2 and 4 show 80, 120 and 160.
            int t1 = (int) (ctdSpeed / (float) a) * 20;
            float t2 = (t1 - (40 - i * 20)) / 10f;
            int t3 = (int) t2 * 10;

            if (!isOnCockpit) {
                if (t3 >= 0) {
                    labelSpeed[i].text = "" + t3;
                }
                else {
                    // Values below zero leave the label blank.
                    labelSpeed[i].text = " ";
                }
            }

            desloc = labelAltitude[i].rectTransform.localPosition;
            desloc.y = -(x1 % 40f) + (i - 2) * 40f;

            labelAltitude[i].rectTransform.localPosition = desloc;

            int b = 200; // 200 m por digito
            // Altitude is floored to a multiple of 200 and labels step 200 from it, so 1000 shows
            // 600 on label 0 and 1400 on label 4.
            int t11 = (int) (ctdAltitude / (float) b) * 200;
            float t22 = t11 - (400 - i * 200);
            int t33 = (int) t22;

            if (!isOnCockpit) {
                labelAltitude[i].text = "" + t33;
            }
        }
    }
}
