/*
 * Holds the four autopilot targets shown on digital displays and lets the player step them; while
 * the autopilot is engaged, it sends them to the autopilot every 0.1 s. Turning it on fills any
 * zero target from the aircraft's current speed, heading and altitude and picks a climb or descent
 * rate. Turning it off zeroes all targets. Each do method clamps its value before display.
 */
using UnityEngine;

public class HUDAutoPilot : HUDScript {

    public HUDDigital IAS;
    public HUDDigital heading;
    public HUDDigital verticalSpeed;
    public HUDDigital altitude;

    private int iasValue;
    private int headingValue;
    private int verticalSpeedValue;
    private int altitudeValue;

    /// <summary>
    /// Static so other code can read the engaged state; init resets it to off.
    /// </summary>
    public static bool autoPilotOn = false;

    private int ctd;

    private TGAutoPilot autoPilot;

    public override void init()
    {
        if (alreadyInited())
        {
            return;
        }

        autoPilotOn = false;
        IAS.setNumber(0);
        heading.setNumber(0);
        verticalSpeed.setNumber(0);
        altitude.setNumber(0);


        gameObject.SetActive(false);
    }

    /// <summary>
    /// Presets nonzero targets before toggling, so when this switches the autopilot on, they take
    /// priority over the aircraft's current readings.
    /// </summary>
    private void forceAutoPilot()
    {
        iasValue = 120;
        headingValue = 1;
        verticalSpeedValue = 1800;
        altitudeValue = 200;

        autoPilotOnOff();

        doIAS();
        doHeading();
        doVerticalSpeed();
        doAltitude();
    }

    public void autoPilotOnOff()
    {
        autoPilotOn = !autoPilotOn;

        if (autoPilot == null)
        {
           autoPilot = FindObjectOfType<TGAutoPilot>();
        }

        autoPilot.autoPilotOnOff(autoPilotOn);

        if (autoPilotOn)
        {
            TGPlaneControl planeControl = FindObjectOfType<TGPlaneControl>();

            int heading = (int)planeControl.transform.eulerAngles.y;
            heading = heading < 0 ? heading + 360 : heading;

            iasValue = iasValue == 0 ? roundEasy(planeControl.IAS, 10) : iasValue;
            headingValue = headingValue == 0 ? roundEasy(heading, 10) : headingValue;
            altitudeValue = altitudeValue == 0 ? roundEasy(planeControl.altimeterAltitude, 100) : altitudeValue;

            // Climbs at 1800 when below the target altitude, otherwise descends at 1800.
            verticalSpeedValue = planeControl.altimeterAltitude < altitudeValue ? 1800 : -1800;

            doIAS();
            doHeading();
            doVerticalSpeed();
            doAltitude();

            InvokeRepeating("updateStatus", .1f, .1f);
        }
        else
        {
            iasValue = 0;
            headingValue = 0;
            altitudeValue = 0;
            verticalSpeedValue = 0;

            doIAS();
            doHeading();
            doVerticalSpeed();
            doAltitude();

            CancelInvoke("updateStatus");
        }
    }

    /// <summary>
    /// Truncates to a multiple of toRound: 137.6 with 10 gives 130, and 2345 with 100 gives 2300.
    /// </summary>
    private int roundEasy(float value, int toRound)
    {
        return ((int)value / toRound) * toRound;
    }


    private void updateStatus()
    {
        autoPilot.updateAircraftPilot(iasValue, headingValue, verticalSpeedValue, altitudeValue);
    }

    private void doIAS()
    {
        iasValue = iasValue <= 0 ? 0 : iasValue;
        IAS.setNumber(iasValue);
    }

    private void doHeading()
    {
        // Wraps one-step changes around the compass: 360 becomes 0 and -1 becomes 359.
        headingValue = headingValue >= 360 ? 0 : headingValue;
        headingValue = headingValue < 0 ? 359 : headingValue;
        heading.setNumber(headingValue);
    }

    public void doVerticalSpeed()
    {
        // Clamps the rate to the range -3000 to +3000.
        verticalSpeedValue = verticalSpeedValue < 0 ? verticalSpeedValue <= -3000 ? -3000 : verticalSpeedValue :
            verticalSpeedValue >= 3000 ? +3000 : verticalSpeedValue;
        verticalSpeed.setNumber(verticalSpeedValue);
    }

    public void doAltitude()
    {
        altitudeValue = altitudeValue <= 0 ? 0 : altitudeValue;
        altitude.setNumber(altitudeValue);
    }

    /// <summary>
    /// Steps are 10 for speed, 1 for heading, and 100 for vertical speed and altitude; the displays
    /// and the next update use the clamped value.
    /// </summary>
    public void setIAS(bool up)
    {
        iasValue = iasValue + (up ? 10 : -10);
        doIAS();
    }

    public void setHeading(bool up)
    {
        headingValue = headingValue + (up ? 1 : -1);
        doHeading();
    }

    public void setVerticalSpeed(bool up)
    {
        verticalSpeedValue = verticalSpeedValue + (up ? 100 : -100);
        doVerticalSpeed();
    }

    public void setAltitude(bool up)
    {
        altitudeValue = altitudeValue + (up ? 100 : -100);
        doAltitude();
    }
}
