/*
 * Holds per-aircraft flight tuning values set on a Unity component and returns them by aircraft
 * kind. Each of the four getters switches over an AircraftBuilder.AircraftPadrao value. Each
 * returns the matching field from one group: climb rate, takeoff distance, flying altitude or turn
 * radius.
 */
using UnityEngine;

public class AirplanesConfigs : MonoBehaviour
{
    /// <summary>
    /// The Cessna group is also the fallback, since every getter returns its Cessna value for any
    /// enum value that none of its cases names.
    /// </summary>
    public float cessnaClimbRate;
    public float cessnaDistanceToTakeoff;
    public float cessnaFlyingAltitude;
    public float cessnaTurnRadius;

    public float fighterClimbRate;
    public float fighterDistanceToTakeoff;
    public float fighterFlyingAltitude;
    public float fighterTurnRadius;

    public float jatoClimbRate;
    public float jatoDistanceToTakeoff;
    public float jatoFlyingAltitude;
    public float jatoTurnRadius;

    public float ww2ClimbRate;
    public float ww2DistanceToTakeoff;
    public float ww2FlyingAltitude;
    public float ww2TurnRadius;

    /// <summary>
    /// Returns the climb rate for the given kind; for example, Fighter yields fighterClimbRate, and
    /// an unlisted value yields cessnaClimbRate.
    /// </summary>
    public float GetClimbRate (AircraftBuilder.AircraftPadrao type)
    {
        switch (type)
        {
        case AircraftBuilder.AircraftPadrao.Cessna:
            return cessnaClimbRate;
        case AircraftBuilder.AircraftPadrao.Fighter:
            return fighterClimbRate;
        case AircraftBuilder.AircraftPadrao.Jato:
            return jatoClimbRate;
        case AircraftBuilder.AircraftPadrao.WW2:
            return ww2ClimbRate;
        default:
            return cessnaClimbRate;
        }
    }

    /// <summary>
    /// Same lookup as GetClimbRate, but over the takeoff distance fields.
    /// </summary>
    public float GetDistanceToTakeOff (AircraftBuilder.AircraftPadrao type)
    {
        switch (type)
        {
        case AircraftBuilder.AircraftPadrao.Cessna:
            return cessnaDistanceToTakeoff;
        case AircraftBuilder.AircraftPadrao.Fighter:
            return fighterDistanceToTakeoff;
        case AircraftBuilder.AircraftPadrao.Jato:
            return jatoDistanceToTakeoff;
        case AircraftBuilder.AircraftPadrao.WW2:
            return ww2DistanceToTakeoff;
        default:
            return cessnaDistanceToTakeoff;
        }
    }

    /// <summary>
    /// Same lookup over the flying altitude fields, again falling back to the Cessna value.
    /// </summary>
    public float GetFlyingAltitude (AircraftBuilder.AircraftPadrao type)
    {
        switch (type)
        {
        case AircraftBuilder.AircraftPadrao.Cessna:
            return cessnaFlyingAltitude;
        case AircraftBuilder.AircraftPadrao.Fighter:
            return fighterFlyingAltitude;
        case AircraftBuilder.AircraftPadrao.Jato:
            return jatoFlyingAltitude;
        case AircraftBuilder.AircraftPadrao.WW2:
            return ww2FlyingAltitude;
        default:
            return cessnaFlyingAltitude;
        }
    }

    /// <summary>
    /// Same lookup over the turn radius fields; the values are plain inspector floats, so no range
    /// is enforced here.
    /// </summary>
    public float GetTurnRadius (AircraftBuilder.AircraftPadrao type)
    {
        switch (type)
        {
        case AircraftBuilder.AircraftPadrao.Cessna:
            return cessnaTurnRadius;
        case AircraftBuilder.AircraftPadrao.Fighter:
            return fighterTurnRadius;
        case AircraftBuilder.AircraftPadrao.Jato:
            return jatoTurnRadius;
        case AircraftBuilder.AircraftPadrao.WW2:
            return ww2TurnRadius;
        default:
            return cessnaTurnRadius;
        }
    }
}
