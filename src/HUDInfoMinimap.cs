/*
 * Refreshes the speed, altitude and heading readouts every 0.05 s, and every 0.1 s scrolls the
 * minimap and aims the finish marker. Escape opens the pause menu, or resumes if it is open.
 * Initialize must be called to find the aircraft, the game manager and the terrain. If there is no
 * FinishMissionCollider it returns early, leaving rawImage null so the minimap is not updated.
 * addTime cycles the time scale through 2x, 4x and 1x.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDInfoMinimap : MonoBehaviour {
    public HUDDigital lblSpeed;
    public HUDDigital lblAltitude;
    public HUDDigital lblHeading;
    public RectTransform compass;

    private TGPlaneControl planeControl;

    public Sprite spt1x;
    public Sprite spt2x;
    public Sprite spt4x;
    public Image imageTime;

    public GameObject PauseMenu;

    public GameObject minimap;
    public GameObject mapIndication;
    public GameObject mapAircraft;
    private TGGameManager tgGameManager;
    private float minimapScale = 1f;
    /// <summary>
    /// Divisor for minimapScale, e.g. the default terrain of 127000 gives 10.16.
    /// </summary>
    private float minimapSize = 12500f;
    private float terrainSize;
    private TerrainScript terrainScript;
    public GameObject manche;
    private Vector3 finishPoint;
    private RawImage rawImage;
    private PauseScript pauseScript;
    private Rect newRect;
    private RectTransform mapAircraftTransform;
    private RectTransform mapIndicationTransform;

    private float setIndicationPointDelay;
    private float setIndicationPointElapsed;

    private float updateInfoDelay;
    private float updateInfoElapsed;

    void Start() {
        setIndicationPointDelay = 0.1f;
        updateInfoDelay = 0.05f;
        setIndicationPointElapsed = 0f;
        updateInfoElapsed = 0f;
    }

    void Update() {
        updateInfoElapsed += Time.deltaTime;
        setIndicationPointElapsed += Time.deltaTime;

        if (updateInfoElapsed > updateInfoDelay) {
            updateInfo();
            updateInfoElapsed = 0f;
        }

        if (setIndicationPointElapsed > setIndicationPointDelay) {
            setIndicationPoint();
            setIndicationPointElapsed = 0f;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!PauseMenu.activeInHierarchy) {
                AbrirPause();
            } else {
                // The pause script is looked up only the first time it is needed.
                if (pauseScript == null) {
                    pauseScript = FindObjectOfType<PauseScript>();

                }
                pauseScript.ResumeGame();
            }
        }
    }

    public void Initialize() {
        InvokeRepeating("findAircraft", 0.2f, 0.2f);
        tgGameManager = FindObjectOfType<TGGameManager>();
        terrainScript = FindObjectOfType<TerrainScript>();

        if (FindObjectOfType<FinishMissionCollider>() == null) {
            return;
        }

        finishPoint = FindObjectOfType<FinishMissionCollider>().transform.position;

        tgGameManager.minimap = this;

        if (TGGameManager.currentCityDefinition != null) {
            terrainSize = Mathf.Abs(TGGameManager.currentCityDefinition.topMeters - TGGameManager.currentCityDefinition.bottomMeters);
        } else {
            // Terrain size used when there is no city definition.
            terrainSize = 127000;
        }

        rawImage = minimap.GetComponent<RawImage>();
        if (tgGameManager != null) {
            rawImage.texture = tgGameManager.minimapTexture;
            // Repeat wrapping lets uvRect leave the 0 to 1 range without clamping.
            rawImage.texture.wrapMode = TextureWrapMode.Repeat;
        }
        minimapScale = terrainSize / minimapSize;
        mapAircraftTransform = mapAircraft.GetComponent<RectTransform>();
        mapIndicationTransform = mapIndication.GetComponent<RectTransform>();

        // A "Control" value of 0, which is also what an unset key returns, selects the
        // accelerometer and hides the on-screen stick.
        if (PlayerPrefs.GetInt("Control") == 0) {
            JoystickManche.usingAccelerometer = true;
            manche.SetActive(false);
        } else {
            JoystickManche.usingAccelerometer = false;
            manche.SetActive(true);
        }
    }

    private void setIndicationPoint() {
        if (rawImage == null) return;

        newRect = rawImage.uvRect;
        newRect.width = 0.1f;
        newRect.height = 0.1f;
        // A 0.1-wide window centred on the terrain offset, e.g. terrain at x = -12700 with size
        // 127000 gives 0.6 - 0.05 = 0.55.
        newRect.x = ((-terrainScript.transform.position.x + (terrainSize / 2)) / terrainSize) - ((newRect.xMax - newRect.xMin) / 2);
        newRect.y = ((-terrainScript.transform.position.z + (terrainSize / 2)) / terrainSize) - ((newRect.yMax - newRect.yMin) / 2);
        rawImage.uvRect = newRect;

        if (tgGameManager != null) {
            // aircraft rotation
            mapAircraftTransform.rotation = Quaternion.Euler(0, 0, -tgGameManager.airplaneTransform.eulerAngles.y);

            // indication point
            var aux = (finishPoint + terrainScript.transform.position) / minimapScale;
            // Angle in degrees from the aircraft to the finish point, which is offset by the
            // terrain position and divided by minimapScale.
            float angle = Mathf.Atan2((aux.z - tgGameManager.airplaneTransform.position.z), (aux.x - tgGameManager.airplaneTransform.position.x)) * 57.29578f;

            // The marker sits on a circle of radius compass width minus 300 at that angle, turned
            // 90 degrees less to point along it.
            Vector2 newPos = Quaternion.Euler(0, 0, angle) * new Vector2(compass.sizeDelta.x - 300, 0);
            mapIndicationTransform.anchoredPosition = newPos;
            mapIndication.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        }
    }

    public void AbrirPause() {
        TGMediation.HideBanner();
        PauseMenu.SetActive(true);
    }

    private void findAircraft() {
        planeControl = FindObjectOfType<TGPlaneControl>();
        if (planeControl != null) {
            CancelInvoke("findAircraft");
        }
    }

    private void updateInfo() {
        if (planeControl == null) {
            return;
        }

        int speed = planeControl.IAS;
        int altitude = (int)planeControl.altimeterAltitude;
        int heading = (int)planeControl.transform.eulerAngles.y;

        // Negative altitudes show as 0.
        altitude = altitude <= 0 ? 0 : altitude;

        lblSpeed.setNumber(speed);
        lblAltitude.setNumber(altitude);
        lblHeading.setNumber(heading);
    }

    public void addTime() {
        float atualTime = Time.timeScale;

        // Steps 1x to 2x, 2x to 4x, and 4x back to 1x; a scale above 4 is left unchanged.
        if (atualTime <= 1) {
            imageTime.sprite = spt2x;
            Time.timeScale = 2f;
        } else {
            if (atualTime <= 2) {
                imageTime.sprite = spt4x;
                Time.timeScale = 4f;
            } else {
                if (atualTime <= 4) {
                    imageTime.sprite = spt1x;
                    Time.timeScale = 1f;
                }
            }
        }
    }

    public void ResetTime() {
        imageTime.sprite = spt1x;
        Time.timeScale = 1f;
    }
}
