/*
 * Plays the seat belt sound of the first TGPlaneSoundControl found and does nothing when none
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCommunication : HUDScript {

    public override void init()
    {
        if (alreadyInited())
        {
            return;
        }
    }

    public void seatBeltOnOff()
    {
        TGPlaneSoundControl pSound = FindObjectOfType<TGPlaneSoundControl>();
        if (pSound != null)
        {
            pSound.SeatBelt.Play();
        }
    }
}
