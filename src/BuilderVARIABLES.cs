/*
 * Holds static string tokens for aircraft parts: control surfaces, wheels, pivots, lights, cockpit
 * instruments, levers and materials. The fields are static but not readonly, so any assignment
 * changes them for all code that reads them. Many start with '[', which makes them distinct from
 * the bare instrument names further down.
 */
using UnityEngine;

public class BuilderVARIABLES : MonoBehaviour {
    
    //Animations
    public static string AILERON_LEFT = "[AILERON_LEFT_X";
    /// <summary>
    /// The left and right variants share a prefix up to the side word, so a test on "[AILERON_"
    /// alone would match both.
    /// </summary>
    public static string AILERON_RIGHT = "[AILERON_RIGHT_X";
    public static string ELEVATOR_LEFT = "[ELEVATOR_LEFT_X";
    public static string ELEVATOR_RIGHT = "[ELEVATOR_RIGHT_X";
    /// <summary>
    /// This is the only token here that ends with a closing ']'.
    /// </summary>
    public static string RUDDER = "[RUDDER_X]";

    public static string SPOILER_LEFT = "[SPOILER_LEFT_X";
    public static string SPOILER_RIGHT = "[SPOILER_RIGHT_X";
    public static string FLAPS_RIGHT = "[FLAPS_RIGHT_X";
    public static string FLAPS_LEFT = "[FLAPS_LEFT_X";

    /// <summary>
    /// This is a lone '['. Every bracketed token in this class starts with it, so any test that a
    /// name starts with MESH_REMOVE is also true for all of them.
    /// </summary>
    public static string MESH_REMOVE = "[";
    public static string ENGINE_LEFT = "[ENGINE_LEFT_X";
    public static string ENGINE_RIGHT = "[ENGINE_RIGHT_X";

    public static string WHEEL_MAIN_LEFT = "[WHEEL_MAIN_LEFT";
    public static string WHEEL_MAIN_RIGHT = "[WHEEL_MAIN_RIGHT";
    public static string WHEEL_MAIN_FRONT = "[WHEEL_MAIN_FRONT";

    //Tecnical - An observation on WHEELS
    //when we need clone a wheel, this wheel should have
    //the "WHEEL" word on its name. This "trick" will help us
    //to find this clone on aircraft.
    //when wheel is cloned, its name reads "WHELL"
    public static string WHEEL = "WHEEL";
    /// <summary>
    /// It differs from WHEEL by one letter, so a name containing WHELL does not contain WHEEL, and
    /// the two kinds of name stay apart.
    /// </summary>
    public static string WHEEL_red = "WHELL";

    //Dynamics Usim
    public static string USIM_WHEEL_PIVOT_FRONT = "[USIM_WHEEL_PIVOT_FRONT";
    public static string USIM_WHEEL_PIVOT_LEFT = "[USIM_WHEEL_PIVOT_LEFT";
    public static string USIM_WHEEL_PIVOT_RIGHT = "[USIM_WHEEL_PIVOT_RIGHT";

    /// <summary>
    /// The collider, centre-of-gravity and central-bone tokens use the same '[' prefix as the
    /// animated parts, so they also match MESH_REMOVE.
    /// </summary>
    public static string AIRCRAFT_COLLIDER = "[COLLIDER";
    public static string PIVOT_CENTER_OF_GRAVITY = "[PIVOT_CENTER_OF_GRAVITY";
    public static string BONECENTRAL = "[BONECENTRAL";

    public static string CAMERA_PILOT_HEAD = "[CAMERA_PILOT_HEAD";

    /// <summary>
    /// CABINE is a prefix of CABINE_LOW, so a starts-with or contains test for CABINE also matches
    /// CABINE_LOW names.
    /// </summary>
    public static string CABINE = "CABINE";
    public static string CABINE_LOW = "CABINE_LOW";

    public static string LIGHT_GREEN = "[LIGHT_GREEN";
    public static string LIGHT_RED = "[LIGHT_RED";
    public static string LIGHT_TRANSPONDER = "[LIGHT_TRANSPONDER";
    public static string LIGHT_WHITE = "[LIGHT_WHITE";
    public static string LIGHT_FAROL = "[LIGHT_FAROL";
    public static string LIGHT_BLINK = "[LIGHT_BLINK";

    
    /// <summary>
    /// None of the instrument, joystick, lever or material tokens has a '[', so none of them starts
    /// with MESH_REMOVE.
    /// </summary>
    public static string BOEING_ALT_SPEED = "BOEING_ALT_SPEED";
    public static string BOEING_COMPASS = "BOEING_COMPASS";
    public static string BOEING_DIGITAL = "BOEING_DIGITAL";
    public static string BOEING_ENGINE = "BOEING_ENGINE";
    public static string BOEING_RADIO = "BOEING_RADIO";

    public static string CSA_ALTIMETER = "CSA_ALTIMETER";
    public static string CSA_COMPASS = "CSA_COMPASS";
    public static string CSA_VERTICAL = "CSA_VERTICAL";
    /// <summary>
    /// CSA_COMPASS is a prefix of this token, so a contains test for CSA_COMPASS also matches the
    /// mini compass.
    /// </summary>
    public static string CSA_COMPASS_MINI = "CSA_COMPASS_MINI";
    public static string CSA_INC = "CSA_INC";
    public static string CSA_ROLL = "CSA_ROLL";
    public static string CSA_SPEED = "CSA_SPEED";

    public static string LEARJET_ALT_SPEED = "LEARJET_ALT_SPEED";
    public static string LEARJET_GPS_ENGINE = "LEARJET_GPS_ENGINE";

    public static string JOYSTICK_BASE = "JOYSTICK_BASE";
    public static string JOYSTICK_TURN = "JOYSTICK_TURN";

    public static string LEVER_THROTTLE = "LEVER_THROTTLE";
    public static string LEVER_SPEED_BREAK = "LEVER_SPEED_BREAK";
    public static string LEVER_GEAR = "LEVER_GEAR";
    public static string LEVER_FLAP = "LEVER_FLAP";

    public static string GLASS = "GLASS";
    public static string CROMO = "CROMO";
    

}
