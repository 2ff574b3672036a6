/*
 * Runs a scripted air traffic control exchange shown on sliding HUD buttons. Initialize parks the
 * buttons off the left edge, then findAircraft polls until an aircraft exists and caches the city
 * and runway names. While ATC is switched on, checkATCStatus picks a dialog from grounded state,
 * altitude and distance to the final ring. setDialog then schedules startDialog three seconds
 * later to fill the button texts and slide them in. A button press goes through decision, which
 * slides the buttons out and may chain the next dialog, while LateUpdate animates both slides from
 * ATC_STATE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HUDATC : MonoBehaviour {

    private const int ATC_STATE_IDLE                = 0;
    private const int ATC_STATE_IN                  = 1;
    private const int ATC_STATE_IN_ENDED            = 2;
    private const int ATC_STATE_OUT                 = 3;
    private const int ATC_STATE_OUT_ENDED           = 4;
    private const int ATC_STATE_WAITING_ANSWER      = 5;
    private const int ATC_STATE_ONLY_INFO           = 6;

    private const int ATC_DIALOG_1 = 100;
    private const int ATC_DIALOG_1_1 = 101;

    private const int ATC_DIALOG_2 = 200;
    private const int ATC_DIALOG_2_1 = 201;
    private const int ATC_DIALOG_2_2 = 202;

    private const int ATC_DIALOG_3 = 300;
    private const int ATC_DIALOG_4 = 400;
    private const int ATC_DIALOG_5 = 500;

    public const int ATC_DIALOG_MISSION_COMPLETED = 1000;

    /// <summary>
    /// ATC_STATE selects the slide animation in LateUpdate; ATC_DIALOG is the exchange on screen
    /// and ATC_DIALOG_NEXT the one startDialog will show.
    /// </summary>
    private int ATC_STATE;
    private int ATC_DIALOG;
    private int ATC_DIALOG_NEXT;

    public RectTransform[] atcButton;
    private Text[] txtButton;

    private string cityOrigin       = string.Empty;
    private string cityDest         = string.Empty;
    private string textoTitulo;
    private string textoSubtitulo;

    private string runwayOrigin     = "XXX";
    private string runwayDest       = "XXX";

    private AircraftInfo info;
    private TGPlaneControl planeControl;

    public CanvasScaler canvasScaler;
    /// <summary>
    /// Horizontal step between stacked buttons: button i rests at x = i * 52, which gives the
    /// staggered layout.
    /// </summary>
    private float difImagemAngular = 52;

    private bool canAskTakeOff          = true;
    private bool canTakeOffAnnounce     = true;
    private bool canAskForLanding       = true;
    private bool atcOn;
    /// <summary>
    /// Distance from centre at which a button is fully off screen; buttons park at -deslocMax and
    /// slide out to +deslocMax.
    /// </summary>
    private float deslocMax;

    private Vector3 desloc;
    private TGGameManager gameManager;
    private TerrainScript terrainScript;
    private Vector3 finalPosition;

    private bool canChangeRoute = false;

    public void Initialize()
    {
        if (atcButton == null)
        {
            return;
        }

        float screenX = canvasScaler.referenceResolution.x;

        float btnX = atcButton[0].sizeDelta.x;

        // For example, an 800-wide button on a 2560 reference width with two buttons gives 400 +
        // 1280 + 104 - 100 = 1684.
        deslocMax = btnX / 2 + screenX / 2 + difImagemAngular * atcButton.Length - 100;
        txtButton = new Text[atcButton.Length];
        // Each button starts parked off the left edge, and its Text child is cached for
        // startDialog, which writes to the first two entries.
        for (var i = 0; i < atcButton.Length; i++)
        {
            desloc = atcButton[i].localPosition;
            desloc.x = -deslocMax;
            atcButton[i].localPosition = desloc;

            txtButton[i] = atcButton[i].GetComponentInChildren<Text>();
        }

        // Polls every 0.2 s after a 1 s delay until findAircraft finds an aircraft and cancels
        // itself.
        InvokeRepeating("findAircraft", 1f, 0.2f);
	}

    private void findAircraft()
    {
        info = FindObjectOfType<AircraftInfo>();
        if (info != null)
        {
            planeControl = info.GetComponent<TGPlaneControl>();

            ATC_DIALOG_NEXT = ATC_DIALOG_1;

            gameManager = FindObjectOfType<TGGameManager>();

            if (gameManager != null && MenuController.citiesDefinitions != null)
            {
                // First throws when no city definition matches the name set on the game manager.
                cityOrigin = MenuController.citiesDefinitions.Where(c => c.name == gameManager.originCity).First().displayName;
                cityDest = MenuController.citiesDefinitions.Where(c => c.name == gameManager.destinationCity).First().displayName;
            }

            if(TGGameManager.currentMission != null)
            {
                // Keeps the second space-separated word of the runway label, so "RWY 27" yields
                // "27"; a label without a space makes the index fail.
                runwayOrigin = TGGameManager.currentMission.originRunway.Split(' ')[1];
                runwayDest = TGGameManager.currentMission.destRunway.Split(' ')[1];
            }

            terrainScript = FindObjectOfType<TerrainScript>();

            if (gameManager != null)
            {
                // The last ring position, relative to the terrain, is the destination; the distance
                // and heading checks add the terrain's offset.
                finalPosition = gameManager.waypointsGenerator.ringsPositions[
                    gameManager.waypointsGenerator.ringsPositions.Count - 1].position;
            }

            CancelInvoke("findAircraft");
        }
    }

    public void startDialog()
    {
        ATC_STATE = ATC_STATE_IN;
        ATC_DIALOG = ATC_DIALOG_NEXT;

        // Shifts each parked button right by i * 52 so they enter in staggered order; LateUpdate
        // then slides them to their resting positions.
        for (var i = 0; i < atcButton.Length; i++)
        {
            desloc = atcButton[i].localPosition;
            desloc.x = desloc.x + (i * difImagemAngular);
            atcButton[i].localPosition = desloc;
        }
        
        finalPosition = gameManager.waypointsGenerator.ringsPositions[
                    gameManager.waypointsGenerator.ringsPositions.Count - 1].position;

        finalPosition = finalPosition + terrainScript.transform.position;

        // A temporary child at the aircraft's origin is turned toward the destination. After
        // unparenting, its local yaw equals the world heading, truncated to whole degrees for the
        // heading messages (271.8 becomes "271").
        GameObject toLookAtSomething = new GameObject("toLookAtSomething");
        toLookAtSomething.transform.parent = planeControl.transform;
        toLookAtSomething.transform.localPosition = Vector3.zero;
        toLookAtSomething.transform.LookAt(finalPosition);
        toLookAtSomething.transform.parent = null;

        string angulo = string.Empty + ((int)toLookAtSomething.transform.localEulerAngles.y);

        Destroy(toLookAtSomething);

        // Fills the two buttons for the chosen exchange; a code with no case leaves the previous
        // texts in place.
        switch (ATC_DIALOG_NEXT)
        {
            case ATC_DIALOG_1:
                txtButton[0].text = "Ask for take off clearance";
                txtButton[1].text = info.aircraftName + " ready to takeoff";
                break;
            case ATC_DIALOG_1_1:
                txtButton[0].text = info.aircraftName + " cleared to takeoff runway " + runwayOrigin + " climb and maintain desired altitude.";
                txtButton[1].text = "Acknowledge last transmission";
                break;

            case ATC_DIALOG_2:
                txtButton[0].text = info.aircraftName + " contact " + cityOrigin + " departure at 127.6";
                txtButton[1].text = "Acknowledge handoff";
                break;
            case ATC_DIALOG_2_1:
                txtButton[0].text = cityOrigin + " departure, " + info.aircraftName + " annouce takeoff";
                txtButton[1].text = cityOrigin + " departure, " + info.aircraftName + " is climbing throught " + planeControl.altimeterAltitude + " for waypoint altitude.";
                break;
            case ATC_DIALOG_2_2:
                txtButton[0].text = info.aircraftName + " runway is heading " + angulo + ". Proceed on course, climb and maintain desired altitude.";
                txtButton[1].text = "Acknowledge Instruction";
                break;
            case ATC_DIALOG_3:
                txtButton[0].text = info.aircraftName + " runway is heading " + angulo + ". Proceed on course, climb and maintain desired altitude.";
                txtButton[1].text = "Acknowledge Instruction";
                break;
            case ATC_DIALOG_4:
                txtButton[0].text = info.aircraftName + " cleared to land at runway";
                txtButton[1].text = cityDest + " tower, " + info.aircraftName + " flying straight in, runway " + runwayDest + ". Altimeter 2992.";
                break;
            case ATC_DIALOG_5:
                txtButton[0].text = cityDest + " tower, " + info.aircraftName + " landed, requesting taxi to gate.";
                txtButton[1].text = info.aircraftName + " taxi to gates now, leave the runway when able.";
                break;
            case ATC_DIALOG_MISSION_COMPLETED:
                txtButton[0].text = textoTitulo;
                txtButton[1].text = textoSubtitulo;
                // The mission-complete message dismisses itself after 8 s unless decision cancels
                // the timer first.
                Invoke("exitFromWindow", 8);
                break;
        }
    }

    /// <summary>
    /// Slides the buttons out and, when ATC is on, queues the taxi dialog; decision does the same
    /// when the player answers first.
    /// </summary>
    private void exitFromWindow()
    {
        CancelInvoke("exitFromWindow");
        ATC_STATE = ATC_STATE_OUT;
        if(atcOn)
        {
            setDialog(ATC_DIALOG_5);
        }
    }

    public void atcOnOff()
    {
        atcOn = !atcOn;
        if (atcOn)
        {
            // The first check runs after 0.1 s, then every 120 s while ATC stays on.
            InvokeRepeating("checkATCStatus", 0.1f, 120f);
        }
        else
        {
            CancelInvoke("checkATCStatus");
        }
    }

    public void checkATCStatus()
    {
        // Straight-line distance from the aircraft to the last ring in world space, compared with
        // 5000 below.
        float dist = Vector3.Distance(planeControl.transform.position, gameManager.waypointsGenerator.ringsPositions[gameManager.waypointsGenerator.ringsPositions.Count - 1].position + terrainScript.transform.position);
        // Each flag makes its dialog fire once. If several checks pass in one call, each setDialog
        // overwrites ATC_DIALOG_NEXT, so every scheduled startDialog shows the last one.
        if (canAskTakeOff && planeControl.grounded)
        {
            setDialog(ATC_DIALOG_1);
            canAskTakeOff = false;
        }

        if (canTakeOffAnnounce && planeControl.altimeterAltitude > 100.0f)
        {
            setDialog(ATC_DIALOG_2);
            canAskTakeOff = false;
            canTakeOffAnnounce = false;
        }

        // Fires on every check while canChangeRoute stays set, and only the landing check clears
        // it, so the route dialog can recur every 120 s until the aircraft is within 5000 of the
        // destination.
        if (canChangeRoute && !canTakeOffAnnounce)
        {
            canAskTakeOff = false;
            canTakeOffAnnounce = false;

            setDialog(ATC_DIALOG_3);
        }

        if (dist <= 5000.0f && canAskForLanding)
        {
            canAskTakeOff = false;
            canTakeOffAnnounce = false;
            canChangeRoute = false;
            canAskForLanding = false;
            setDialog(ATC_DIALOG_4);
        }        
    }

    public void changeRoute()
    {
        canChangeRoute = true;
    }

    public void setDialogMissionComplete(int nextDialog, string titulo, string subtitulo)
    {
        textoTitulo = titulo;
        textoSubtitulo = subtitulo;
        setDialog(nextDialog);
    }

    /// <summary>
    /// The dialog appears after a 3 s delay; a later call within that window replaces the code the
    /// pending startDialog will use.
    /// </summary>
    public void setDialog(int nextDialog)
    {
        ATC_DIALOG_NEXT = nextDialog;
        Invoke("startDialog", 3);
    }

    /// <summary>
    /// Any answer slides the buttons out; only some exchanges chain a follow-up, while 1_1, 3 and 4
    /// end there.
    /// </summary>
    public void decision(int decision)
    {
        ATC_STATE = ATC_STATE_OUT;
        switch(ATC_DIALOG)
        {
            case ATC_DIALOG_1:
                setDialog(ATC_DIALOG_1_1);
                break;
            case ATC_DIALOG_1_1:
                
                break;

            case ATC_DIALOG_2:
                setDialog(ATC_DIALOG_2_1);
                break;
            case ATC_DIALOG_2_1:
                setDialog(ATC_DIALOG_2_2);
                // Enables the route message that the next status check will show.
                canChangeRoute = true;                
                break;
            case ATC_DIALOG_2_2:
                canChangeRoute = true; 
                break;

            case ATC_DIALOG_3:

                break;
            case ATC_DIALOG_4:

                break;
            case ATC_DIALOG_MISSION_COMPLETED:
                CancelInvoke("exitFromWindow");
                if (atcOn)
                {
                    setDialog(ATC_DIALOG_5); 
                }                
                break;
        }
    }

    private void LateUpdate()
    {
        // Slide speed is 4000 units per second, about 66.7 per frame at 60 fps.
        float pixelPerSec = 4000 * Time.deltaTime;

        switch (ATC_STATE)
        {
            case ATC_STATE_IN:
                for (var i = 0; i < atcButton.Length; i++)
                {
                    desloc = atcButton[i].localPosition;

                    // A button waits until the one before it has passed -0.15 * deslocMax. Once
                    // pixelPerSec is zeroed, it stays zero for the rest of this frame's loop,
                    // which holds later buttons back too.
                    if (i >= 1)
                    {
                        pixelPerSec = atcButton[i - 1].localPosition.x < -deslocMax * .15f ? 0 : pixelPerSec;
                    }

                    float pos = i * difImagemAngular;
                    // Snaps to the resting x once it is within two steps of it, so the button
                    // never overshoots; the state ends when the last button settles.
                    if (desloc.x + (pixelPerSec * 2) >= pos)
                    {
                        desloc.x = pos;

                        if(i == atcButton.Length - 1)
                        {
                            ATC_STATE = ATC_STATE_IN_ENDED;
                        }
                    }
                    else
                    {
                        desloc.x += pixelPerSec;
                    }

                    atcButton[i].localPosition = desloc;
                }
                break;
            case ATC_STATE_IN_ENDED:
                ATC_STATE = ATC_STATE_IDLE;
                break;
            case ATC_STATE_OUT:
                for (var i = 0; i < atcButton.Length; i++)
                {
                    desloc = atcButton[i].localPosition;

                    if (i >= 1)
                    {
                        // When sliding out, each button waits until the previous one has passed
                        // 0.75 * deslocMax before it moves.
                        pixelPerSec = atcButton[i - 1].localPosition.x < deslocMax * .75f ? 0 : pixelPerSec;
                    }

                    float pos = deslocMax;
                    if (desloc.x + (pixelPerSec * 2) >= pos)
                    {
                        desloc.x = pos;

                        if (i == atcButton.Length - 1)
                        {
                            ATC_STATE = ATC_STATE_OUT_ENDED;
                        }
                    }
                    else
                    {
                        desloc.x += pixelPerSec;
                    }

                    atcButton[i].localPosition = desloc;
                }
                break;
            // Re-parks every button at the left edge so the next slide-in starts from there.
            case ATC_STATE_OUT_ENDED:
                for (var i = 0; i < atcButton.Length; i++)
                {
                    desloc = atcButton[i].localPosition;
                    desloc.x = -deslocMax;

                    atcButton[i].localPosition = desloc;
                }

                ATC_STATE = ATC_STATE_IDLE;
                break;
        }
    }
}
