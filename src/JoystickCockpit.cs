/*
 * Moves a cockpit control stick model to follow the controller's elevator and aileron inputs.
 * Start records the rest pose, sets travel limits by JOYSTICK_TYPE and finds an
 * AirplaneController. Then updateManche runs every 0.05 s, easing the inputs and applying them as
 * each type expects.
 */
using UnityEngine;

public class JoystickCockpit : MonoBehaviour {

    /// <summary>
    /// Compared against the three static values below; any other value skips every branch.
    /// </summary>
    public int JOYSTICK_TYPE;
    public static int JOYSTICK_CESSNA = 0;
    public static int JOYSTICK_BOEING = 1;
    public static int JOYSTICK_AIRBUS = 2;

    public GameObject joystickBase;
    public GameObject joystickTurn;

    public float maxBase;
    public float maxTurn;

    Vector3 firstBase;
    Vector3 firstTurn;
    Vector3 desloc;

    float axisAileron;
    float axisElevator;

    AirplaneController airplaneController;

    void Start () {
        firstBase = joystickBase.transform.localEulerAngles;
        firstTurn = joystickTurn.transform.localEulerAngles;

        if (JOYSTICK_TYPE == JOYSTICK_BOEING) {
            maxBase = 12f;
            maxTurn = 45f;
        }
        else if (JOYSTICK_TYPE == JOYSTICK_AIRBUS) {
            maxBase = 15f;
            maxTurn = 15f;
        }
        else if (JOYSTICK_TYPE == JOYSTICK_CESSNA) {
            // The Cessna stick slides instead of tilting: firstBase becomes the start position
            // lowered by the inspector maxBase, so elevator 1 returns it to where it began and 0
            // leaves it maxBase lower.
            firstBase = joystickBase.transform.localPosition;
            firstBase.y -= maxBase;
            
            maxTurn = 45f;
        }

        airplaneController = FindObjectOfType<AirplaneController>();

        InvokeRepeating("updateManche", 0.05f, 0.05f);
    }

    void updateManche () {

        // Lerp clamps its factor to 1, so at 60 frames per second (0.0167 × 100 ≈ 1.7) the axis
        // jumps straight to the input, while at 200 frames per second it covers half the gap per
        // call.
        axisElevator = Mathf.Lerp(axisElevator, airplaneController.inputElevator, Time.deltaTime * 100f);
        axisAileron = Mathf.Lerp(axisAileron, airplaneController.inputAileron, Time.deltaTime * 100f);

        if (JOYSTICK_TYPE == JOYSTICK_BOEING) {
            desloc = joystickBase.transform.localEulerAngles;
            desloc.x = firstBase.x + axisElevator * -maxBase;
            joystickBase.transform.localEulerAngles = desloc;

            desloc = joystickTurn.transform.localEulerAngles;
            desloc.y = firstTurn.y + axisAileron * maxTurn;
            joystickTurn.transform.localEulerAngles = desloc;
        }

        if (JOYSTICK_TYPE == JOYSTICK_AIRBUS) {
            desloc = joystickBase.transform.localEulerAngles;
            // Airbus pitch goes on the z axis, from the z angle it started at.
            desloc.z = firstBase.z + axisElevator * -maxBase;
            joystickBase.transform.localEulerAngles = desloc;

            desloc = joystickTurn.transform.localEulerAngles;
            desloc.y = firstTurn.y + axisAileron * maxTurn;
            joystickTurn.transform.localEulerAngles = desloc;
        }
        else if (JOYSTICK_TYPE == JOYSTICK_CESSNA) {
            desloc = joystickBase.transform.localPosition;
            desloc.y = firstBase.y + axisElevator * maxBase;
            joystickBase.transform.localPosition = desloc;

            desloc = joystickBase.transform.localEulerAngles;
            // The roll turn goes on the base's y angle, measured from the turn object's starting
            // y.
            desloc.y = firstTurn.y + axisAileron * maxTurn;
            joystickBase.transform.localEulerAngles = desloc;
        }
    }
}
