/*
 * Shows bank with a turn needle and a slip ball; after a TGPlaneControl is found, the needle
 * rotates and the ball slides every 0.05 s.
 */
using UnityEngine;

public class CSARoll : PainelCockpit {

    public RectTransform needle;
    public RectTransform ball;

    public float maxRollZ;
    public float maxBallX;

    Vector3 newRotation;
    Vector3 newPosition;

    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft () {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;

            newRotation = Vector3.zero;
            newPosition = ball.localPosition;

            InvokeRepeating("updateRoll", 0.05f, 0.05f);

            CancelInvoke("findAircraft");
        }
    }

    void updateRoll () {
        float z = aircraft.transform.eulerAngles.z;
        z = z > 180 ? z - 360 : z;
        // Bank is folded to -180..180 and clamped to ±maxRollZ. With maxRollZ 30 and maxBallX 20,
        // a bank of 15 turns the needle 15° and moves the ball to -10.
        z = z > 0 ? z > maxRollZ ? maxRollZ : z : z < -maxRollZ ? -maxRollZ : z;

        newRotation.z = z;

        newPosition.x = maxBallX * z / maxRollZ * -1;

        needle.localEulerAngles = newRotation;
        ball.localPosition = newPosition;
    }

}
