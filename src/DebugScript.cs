/*
 * Drives an on-screen debug readout and a toggle that hides the HUD and suspends most of the
 * scene. Each frame it smooths the frame time and writes milliseconds, fps and the calibrated
 * accelerometer value into a text label. SwitchUI flips the HUD's active state and passes the new
 * state to ActivatePhysics. ActivatePhysics finds scene objects by name on first use, caches them
 * and sets each one active or enabled to match.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DebugScript : MonoBehaviour {

    private Text debugText;
    private GameObject UI;

    /// <summary>
    /// Holds the smoothed frame time in seconds, not the raw Time.deltaTime.
    /// </summary>
    private float deltaTime = 0.0f;
    private GameObject Map;
    private GameObject skyDome;
    private TGGameManager gameManager;
    private GameObject runwayLights;
    private GameObject joystick;
    private GameObject atc;
    private GameObject shadow;
    private GameObject heyzap;
    private GameObject downloader;

    private GameObject[] unibills;

    // Use this for initialization
    void Start () {
        // Throws here if no object named TextDebug exists.
        debugText = GameObject.Find("TextDebug").GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
 
        // Moves 10% of the way toward the latest frame time. From 0.020 with a 0.010 frame it
        // becomes 0.019, shown as 19.0 ms (53 fps).
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        // The second line shows the calibrated acceleration scaled by frame time and by 40.
        debugText.text = string.Format("{0:0.0} ms ({1:0.} fps)", deltaTime * 1000.0f, 1.0f / deltaTime) + System.Environment.NewLine +
                        (CalibrationManager.FixedAcceleration() * Time.deltaTime * 40).ToString();
    }

    public void SwitchUI() {

        // Found on the first call while the HUD is still active; GameObject.Find skips inactive
        // objects, so the cached reference is what lets the HUD be shown again.
        if (UI == null) {
            UI = GameObject.Find("HUD(Clone)");
        }


        UI.SetActive(!UI.activeInHierarchy);

        // Passes the state just set, so hiding the HUD suspends the scene and showing it resumes
        // it.
        ActivatePhysics(UI.activeInHierarchy);
    }


    private void ActivatePhysics(bool activate) {

        if (skyDome == null) {
            skyDome = GameObject.Find("Sky Dome");
        }

        skyDome.SetActive(activate);

        if (gameManager == null) {
            gameManager = FindObjectOfType<TGGameManager>();
        }

        gameManager.enabled = activate;

        if (runwayLights == null) {
            runwayLights = GameObject.Find("RunwayLights");
        }

        runwayLights.SetActive(activate);

        if (Map == null) {
            Map = GameObject.Find("NewYork(Clone)");
        }

        Map.SetActive(activate);

        //Atitude Controller
        GameObject aircraft = GameObject.Find("cezna_172(Clone)");

        // The aircraft is looked up again on every call. That works because only its _model child
        // is deactivated, never the aircraft itself. When paused, only its Y position is frozen;
        // when active, it has no constraints.
        aircraft.GetComponent<Rigidbody>().constraints = activate
                    ? RigidbodyConstraints.None
                    : RigidbodyConstraints.FreezePositionY;

        aircraft.transform.FindChild("_model").gameObject.SetActive(activate);
              
        aircraft.GetComponent<TGPlaneControl>().enabled = activate;
        aircraft.GetComponent<TGEnginesManager>().enabled = activate;
        aircraft.GetComponent<TGInputsManager>().enabled = activate;
        aircraft.GetComponent<TGDebugHud>().enabled = activate;
        aircraft.GetComponent<TGWheelsManager>().enabled = activate;
        aircraft.GetComponent<TGControlAnimator>().enabled = activate;
        aircraft.GetComponent<TGPlaneSoundControl>().enabled = activate;
        aircraft.GetComponent<AircraftInfo>().enabled = activate;
        aircraft.GetComponent<AirplaneController>().enabled = activate;


        // The creator component is removed on the first call in either direction and is not added
        // back.
        if (aircraft.GetComponent<TGAircraftCreator>() != null) {
            GameObject.Destroy(aircraft.GetComponent<TGAircraftCreator>());
        }

        aircraft.GetComponent<FlapManager>().enabled = activate;
        aircraft.GetComponent<GearManager>().enabled = activate;
        aircraft.GetComponent<ReverseManager>().enabled = activate;
        aircraft.GetComponent<WingManager>().enabled = activate;
        aircraft.GetComponent<TGLightManager>().enabled = activate;
        aircraft.GetComponent<TGAutoPilot>().enabled = activate;

        AudioSource[] sources = aircraft.GetComponents<AudioSource>();

        // Every AudioSource on the aircraft follows the same state, so paused scenes are silent.
        for (int i = 0; i < sources.Length; i++) {
            sources[i].enabled = activate;
        }

        if (joystick == null) {
            joystick = GameObject.Find("Joystick");
        }

        joystick.SetActive(activate);

        if (atc == null) {
            atc = GameObject.Find("ATCFakeAudios(Clone)");
        }

        atc.SetActive(activate);

        if (shadow == null) {
            shadow = GameObject.Find("AircraftShadow(Clone)");
        }
        shadow.SetActive(activate);


        if (heyzap == null) {
            heyzap = GameObject.Find("TGHeyZapListener");
        }

        heyzap.SetActive(activate);

        if (downloader == null) {
            downloader = GameObject.Find("DownloadsManager(Clone)");
        }

        downloader.SetActive(activate);

        //unibills
        if (unibills == null) {
            // Filled only once. FindObjectOfType sees only active objects, so this must first run
            // while both objects are active, which is the first hide.
            unibills = new GameObject[2];
            unibills[0] = FindObjectOfType<InAppManager>().gameObject;
            unibills[1] = FindObjectOfType<UnibillUnityUtil>().gameObject;
        }

        for (int i = 0; i < unibills.Length; i++) {
            unibills[i].SetActive(activate);
        }
    }
}
