/*
 * Drives retractable landing gear through a single Animation clip. A G key release (or a call to
 * tryingToSetGear) requests a toggle. LateUpdate then plays the clip forward to retract or
 * backward to extend, and a delayed Unblock finishes the transition and informs the wheels
 * manager. While the clip plays, GEAR_STATE holds a transition value and animating blocks new
 * toggles. ForceGearDown jumps straight to extended and cancels any pending Unblock.
 */
using UnityEngine;

public class GearManager : MonoBehaviour {

    public AudioSource gearSound;

    static public int GEAR_DOWN = 1;
    static public int GEAR_UP = 2;
    static public int GEAR_DOWN_TO_UP = 3;
    static public int GEAR_UP_TO_DOWN = 4;

    public int GEAR_STATE;

    private bool changeState = false;// Mudar estado da animacao
    private bool animating = false;// Animando ou não
    public AirplaneController aircraftController;
	
	private Animation animAircraft;
    private TGPlaneControl planeControl;
    /// <summary>
    /// False while the gear is extended: Start pairs it with GEAR_DOWN, each toggle flips it, and
    /// planeControl.GearDwn is set to its inverse.
    /// </summary>
    private bool gearDown = false;

    public string animationName;

    private TGWheelsManager wheelsManager;
	
	// Use this for initialization
	public void Start () {
		aircraftController = gameObject.GetComponent<AirplaneController>();
        animAircraft = gameObject.GetComponentInChildren<Animation>();
        planeControl = gameObject.GetComponent<TGPlaneControl>();
        wheelsManager = gameObject.GetComponent<TGWheelsManager>();

        GEAR_STATE = GEAR_DOWN;
        gearDown = false;
    }

    private bool gKeyPressed;
    public float speed = 0.1f;

    /// <summary>
    /// A request stays pending for one second, so a press made while the clip is still playing is
    /// acted on if the animation finishes within that second.
    /// </summary>
    public void tryingToSetGear()
    {
        gKeyPressed = true;
        Invoke("cancelGPressed", 1f);
    }

    private void cancelGPressed()
    {
        gKeyPressed = false;
    }

    /// <summary>
    /// Looks up the Animation itself and restarts the clip at its end at 100 times normal speed, so
    /// the final frame shows almost at once; gear flags and GEAR_STATE are left as they were.
    /// </summary>
    public void CloseGearNow()
    {
        animAircraft = gameObject.GetComponentInChildren<Animation>();
        animAircraft[animationName].normalizedTime = 1;
        animAircraft[animationName].speed = 100f;
        animAircraft.Play(animationName);
    }

    // Update is called once per frame
    void LateUpdate () {

        if (Input.GetKeyUp("g"))
        {
            this.tryingToSetGear();
        }

        if((gKeyPressed && !animating) || (changeState && !animating))
        {
            if(gearDown)
            {
                animAircraft[animationName].normalizedTime = 1;
                animAircraft[animationName].speed = -speed;
                GEAR_STATE = GEAR_UP_TO_DOWN;
            }
            else
            {
                animAircraft[animationName].normalizedTime = 0;
                animAircraft[animationName].speed = speed;
                GEAR_STATE = GEAR_DOWN_TO_UP;
            }

            gearSound.volume = 2f;
            gearSound.Play();

            animating = true;
            gearDown = !gearDown;
            changeState = false;
            gKeyPressed = false;

            planeControl.GearDwn = !gearDown;

            animAircraft.Play(animationName);

            // The clip runs at speed times its normal rate, so it lasts length divided by speed; a
            // 2 s clip at 0.1 ends after 20 s, when Unblock releases the lock.
            this.Invoke("Unblock", animAircraft[animationName].length / speed);
        }
        else
        {
            changeState = false;
        }
    }

    public void Unblock()
    {
        animating = false;
        if(GEAR_STATE == GEAR_UP_TO_DOWN)
        {
            GEAR_STATE = GEAR_DOWN;
            wheelsManager.setGearState(true);
        }
        else if (GEAR_STATE == GEAR_DOWN_TO_UP)
        {
            GEAR_STATE = GEAR_UP;
            wheelsManager.setGearState(false);
        }
    }

    public void ForceGearDown()
    {
        animAircraft[animationName].speed = -speed*100;
        animAircraft.Play(animationName);
        CancelInvoke("Unblock");
        gearDown = false;
        animating = false;
        changeState = false;

        planeControl.GearDwn = true;
        GEAR_STATE = GEAR_DOWN;
        wheelsManager.setGearState(true);
    }
}
