/*
 * Drives one aircraft navigation light made of a camera-facing quad, this object's renderer and an
 * optional floor glow. Start overrides inspector mode and timing, picks color and blinking from
 * the object's name, then StartLight begins. Blinking lights alternate turnOn and turnOff by
 * Invoke, each scheduling the other, while repeating invokes find the GameCamera and toggle the
 * floor glow by height.
 */
using UnityEngine;

public class LightBlinking : MonoBehaviour {
    
    public enum LightBlinkingType { Blinking, AlwaysOn, AlwaysOff }

    private float startDelay;
    public LightBlinkingType blinkingType;
    private GameObject gameCam;

    public Transform quadLight;
    private MeshRenderer quadLightMesh;
    
    public Transform floorLight;
    private MeshRenderer floorLightMesh;

    public bool isBigFlare;
    public float aircraftSize;

    public bool isFarol;

    public bool isStrobe;

    private float timeOn = 0.05f;
    private float timeOff = 1.2f;

    private Vector3 desloc;
    /// <summary>
    /// Counts turnOff calls; for strobes its parity picks a short or long gap.
    /// </summary>
    private int ctd;

    private Color lightColor = Color.white;

    public bool projectOnFloor;

    private float maxLightAltitude = 15; // when under, draws light underneath

    TGPlaneControl planeControl;
    MeshRenderer myRender;

    /// <summary>
    /// Set by checkUpdateLightFloor below 10.5 units of height; Update and turnOn read it.
    /// </summary>
    private bool updateLightOnFloor;

    // Use this for initialization
    void Start() {

        timeOn = 0.1f;
        timeOff = 1.2f;

        blinkingType = LightBlinkingType.AlwaysOn;

        // Names are compared with square brackets stripped from the BuilderVARIABLES constants; an
        // unmatched name stays a white steady light.
        if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_TRANSPONDER)) {
            // A random start between 0.1 and 0.9 seconds keeps several blinking lights out of
            // step; strobes below use a fixed 0.1.
            startDelay = UnityEngine.Random.Range(0.1f, 0.9f);
            lightColor = Color.red;
            blinkingType = LightBlinkingType.Blinking;
        }
        else if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_GREEN)) {
            lightColor = Color.green;
        }
        else if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_RED)) {
            lightColor = Color.red;
        }
        else if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_WHITE)) {
            lightColor = Color.white;
        }
        else if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_FAROL)) {
            lightColor = Color.white;
        }
        else if (this.gameObject.name == removeChavesFromName(BuilderVARIABLES.LIGHT_BLINK)) {
            lightColor = Color.white;
            startDelay = isStrobe ? 0.1f : UnityEngine.Random.Range(0.1f, 0.9f);
            blinkingType = LightBlinkingType.Blinking;
        }

        if (!projectOnFloor && !isStrobe) {
            // delete floor light directly
            MeshRenderer r = floorLight.GetComponent<MeshRenderer>();
            MeshFilter t = floorLight.GetComponent<MeshFilter>();
            Destroy(r);
            Destroy(t);
        }

        quadLight.transform.localScale *= 1.5f;

        quadLightMesh = quadLight.GetComponent<MeshRenderer>();
        // floorLightMesh stays null unless the light is a strobe or projects on the floor, and the
        // null checks in turnOn and turnOff rely on that.
        if (isStrobe || projectOnFloor) {
            floorLightMesh = floorLight.GetComponent<MeshRenderer>();
        }

        InvokeRepeating("findGameCamera", 0.2f, 0.2f);

        quadLightMesh.material.SetColor("_TintColor", lightColor);

        if (floorLightMesh != null) {
            Color c = lightColor;
            // The floor glow is faint at alpha 0.06 and hidden until checkUpdateLightFloor enables
            // it.
            c.a = 0.06f;
            floorLightMesh.material.SetColor("_TintColor", c);
            floorLightMesh.material.SetFloat("_InvFade", 0.1f);
            floorLightMesh.enabled = false;
        }

        myRender = GetComponent<MeshRenderer>();
        myRender.material.SetColor("_MainColor", lightColor);
        myRender.material.color = lightColor;

        if (isStrobe || projectOnFloor) {
            InvokeRepeating("checkUpdateLightFloor", 1, .2f);
        }

        planeControl = GameObject.FindObjectOfType<TGPlaneControl>();

        StartLight();
    }

    public void setFlareBig(float size) {
        aircraftSize = size;
        isBigFlare = size > 15;

        float val = 2;
        // Sizes above 15 double the object's scale on all axes; 15 or less resets it to 1.
        transform.localScale = new Vector3(isBigFlare ? val : 1, isBigFlare ? val : 1, isBigFlare ? val : 1);
    }

    public void StartLight() {

        switch (blinkingType) {

            case LightBlinkingType.Blinking:
                CancelInvoke("turnOn");
                Invoke("turnOn", startDelay);
                break;

            case LightBlinkingType.AlwaysOn:
                lightColor *= 0.85f;
                turnOn();
                break;

            case LightBlinkingType.AlwaysOff:
                turnOff();
                break;

        }
    }

    /// <summary>
    /// Removes every square bracket anywhere in the string, so "[A]" becomes "A".
    /// </summary>
    private string removeChavesFromName(string rawName) {

        rawName = rawName.Replace("[", string.Empty);
        rawName = rawName.Replace("]", string.Empty);

        return rawName;
    }

    /// <summary>
    /// Polls every 0.2 seconds from Start and stops once a GameCamera is found; until then no quad
    /// is aimed.
    /// </summary>
    void findGameCamera() {
        if (GameObject.FindObjectOfType<GameCamera>() != null) {
            gameCam = GameObject.FindObjectOfType<GameCamera>().gameObject;
            CancelInvoke("findGameCamera");
        }
    }

    // Update is called once per frame
    void Update() {
        if (blinkingType == LightBlinkingType.AlwaysOn) {
            if (gameCam != null) {
                quadLight.transform.LookAt(gameCam.transform);
            }
        }

        if (isStrobe || projectOnFloor) {
            if (updateLightOnFloor) {
                // light on the ground    
                if (transform.position.y < maxLightAltitude) {
                    // Size follows height clamped to 2..15: at height 8 the glow is 8 wide, or 12
                    // for a strobe.
                    float scl = Mathf.Clamp(transform.position.y, 2, maxLightAltitude);
                    scl = isStrobe ? scl * 1.5f : scl;

                    desloc = Vector3.zero;
                    desloc.x = -90;
                    floorLightMesh.transform.eulerAngles = desloc;

                    desloc = floorLightMesh.transform.position;
                    // World height comes from the plane's altimeterAltitude plus 0.03; local x and
                    // z are then zeroed so the glow sits at its parent's origin in those axes.
                    desloc.y = -planeControl.altimeterAltitude + .03f;
                    floorLightMesh.transform.position = desloc;

                    desloc = floorLightMesh.transform.localPosition;
                    desloc.x = 0;
                    desloc.z = 0;
                    floorLightMesh.transform.localPosition = desloc;

                    floorLightMesh.transform.localScale = new Vector3(scl, scl, scl);
                }
            }
        }
    }

    void checkUpdateLightFloor() {
        // Both checks use 0.7 * 15 = 10.5: below it the glow turns on, at or above it turns off,
        // sampled every 0.2 seconds after a one-second wait.
        if (!updateLightOnFloor) {
            // light on the ground    
            if (transform.position.y < maxLightAltitude * .7f) {
                updateLightOnFloor = true;
                floorLightMesh.enabled = true;
            }
        }

        if (updateLightOnFloor) {
            if (transform.position.y >= maxLightAltitude * .7f) {
                updateLightOnFloor = false;
                floorLightMesh.enabled = false;
            }
        }
    }

    void turnOn() {
        quadLightMesh.enabled = true;

        if (floorLightMesh != null) {
            // The floor glow shows with each flash only while the light is low enough.
            floorLightMesh.enabled = updateLightOnFloor;
        }

        myRender.enabled = true;

        switch (blinkingType) {

            case LightBlinkingType.Blinking:
                CancelInvoke("turnOff");
                // Each flash lasts timeOn (0.1 s) before turnOff runs and schedules the next.
                Invoke("turnOff", timeOn);
                if (gameCam != null) {
                    this.transform.GetChild(0).LookAt(gameCam.transform);
                }
                break;

            case LightBlinkingType.AlwaysOn:
                break;

            case LightBlinkingType.AlwaysOff:
                turnOff();
                break;

        }

    }

    void turnOff() {
        ctd++;
        quadLightMesh.enabled = false;
        if (floorLightMesh != null) {
            floorLightMesh.enabled = false;
        }
        myRender.enabled = false;

        switch (blinkingType) {

            case LightBlinkingType.Blinking:
                CancelInvoke("turnOn");
                // Non-strobes always wait timeOff. Strobes alternate: odd counts wait timeOn, even
                // ones timeOff, so the pattern is on 0.1, off 0.1, on 0.1, off 1.2 seconds.
                Invoke("turnOn", (ctd % (isStrobe ? 2 : 1) == 0) ? timeOff : timeOn);
                break;

            case LightBlinkingType.AlwaysOn:
                // Steady lights relight at once, so turnOff never leaves them dark.
                turnOn();
                break;

            case LightBlinkingType.AlwaysOff:
                break;

        }
    }
}
