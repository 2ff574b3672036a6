/*
 * Runs one flight mission scene. Awake copies per-type flight figures from AirplanesConfigs into
 * the shared airplane definition and picks the origin city, or the destination city on the second
 * leg, from static mission state. It then loads that city's terrain bundle and remaps its
 * materials, and loads or reactivates the airplane before wiring up the HUD systems. The static
 * fields (currentMission, currentAirplane, goToDestinationCity, airplane, hud) carry state across
 * scene loads. After a successful first leg between two cities, FinishMission sets
 * goToDestinationCity, keeps the airplane and HUD alive with DontDestroyOnLoad and reloads
 * GameScene, so the next Awake takes the reuse path. Each frame, Update refreshes the altimeter
 * correction and the rings and adds up airborne time for CanFinishMission.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;

/// <summary>
/// Needs AirplanesConfigs and WaypointsGenerator on the same GameObject, because Awake fetches both
/// with GetComponent and uses them at once without null checks.
/// </summary>
public class TGGameManager : MonoBehaviour
{
    /// <summary>
    /// Selects which group of debug inspector fields applies; the tooltips on the fields below tag
    /// each one with the mode that uses it.
    /// </summary>
    public enum DebugMode { NotDebugging, MissionDebug, FreeFlightDebug }

    public GameObject ringPrefab;

    public GameObject hudPrefab;

    /// <summary>
    /// Instantiated by CreateDestinationCollider when the destination is not an airport. The prefab
    /// must carry a BoxCollider, since that path takes its collider with GetComponent and turns it
    /// into the finish trigger.
    /// </summary>
    public GameObject finalRingPrefab;

    /// <summary>
    /// Filled in Start, either from the scene or from the HUD's "GameOverBack" child.
    /// </summary>
    [HideInInspector]
    public GameOverDialog gameOverDialog = null;

    /// <summary>
    /// These statics must be set before this component's Awake, which dereferences currentMission
    /// and currentAirplane directly. Being static, they outlive the scene loads between legs.
    /// </summary>
    [HideInInspector]
    public static DefinitionMission currentMission;
    [HideInInspector]
    public static DefinitionAirplane currentAirplane;
    [HideInInspector]
    public static DefinitionCity currentCityDefinition;
    /// <summary>
    /// False for the first leg, flown from the origin city. FinishMission sets it after a
    /// successful first leg between distinct cities, and that switches Awake, Start, LoadAirplane,
    /// InitializeMission, EasyRestoreAirplane and RestartMission onto their second-leg paths.
    /// </summary>
    [HideInInspector]
    public static bool goToDestinationCity;

    /// <summary>
    /// The live airplane. It is kept across the switch between legs through DontDestroyOnLoad and
    /// destroyed when the mission finally returns to the menu.
    /// </summary>
    [HideInInspector]
    public static GameObject airplane;
    /// <summary>
    /// Created by LoadAirplane on the first leg, then hidden, carried over and reactivated on the
    /// second leg.
    /// </summary>
    [HideInInspector]
    private static GameObject hud;

    [HideInInspector]
    public Transform airplaneTransform;
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public TGPlaneControl planeControl;

    [HideInInspector]
    public GameObject startRunwayStartThreshold;
    [HideInInspector]
    public GameObject endRunwayStartThreshold;
    [HideInInspector]
    public GameObject terrain;
    /// <summary>
    /// Seconds between altimeter corrections.
    /// </summary>
    private float updateAltimeterDelay = 5.0f;

    /// <summary>
    /// Awake starts this at the delay, so the first Update after Start already exceeds it and
    /// applies a correction right away.
    /// </summary>
    private float updateAltimeterTime;

    /// <summary>
    /// Turned on only in Start. UpdateAltimeter turns it off for good once only one runway
    /// threshold exists.
    /// </summary>
    private bool updateAltimeterEnabled = false;

    [HideInInspector]
    public WaypointsGenerator waypointsGenerator;
    public TGGameManager.DebugMode debugMode = TGGameManager.DebugMode.NotDebugging;

    [HideInInspector]
    public HUDInfoMinimap minimap;

    [Tooltip("Usado quando Debug Mode = MissionDebug")]
    public TextAsset debugmission;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public string debugAirplaneName;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public AircraftBuilder.AircraftPadrao debugAirplaneType;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public string debugOriginCityName;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public string debugOriginRunway;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public string debugDestinationCityName;
    [Tooltip("Usado quando Debug Mode = FreeFlightDebug")]
    public string debugDestinationRunway;
    public float debugTime;

    [HideInInspector]
    public string originCity;
    [HideInInspector]
    public string destinationCity;

    [HideInInspector]
    public AirplaneController airplaneController;
    [HideInInspector]
    public AirplanesConfigs airplanesConfigs;

    [HideInInspector]
    public Texture minimapTexture;

    /// <summary>
    /// Seconds spent airborne. Update adds to it only while the plane is not grounded, and
    /// CanFinishMission needs more than 10.
    /// </summary>
    private float flownTime;

    [HideInInspector]
    public bool airplaneFinishedTheMission = false;
    [HideInInspector]
    public bool finishCoroutineStarted = false;

    [HideInInspector]
    public Transform terrainParts;

    /// <summary>
    /// Hour of day for the second leg, computed by CalculateNextTime and wrapped into 0–24.
    /// RestartMission writes it back to the sky cycle.
    /// </summary>
    [HideInInspector]
    public static float currentTime;

    private TGDestroyAircraft destroyAircraft;

    /// <summary>
    /// Spawn position that RestartMission returns to. It comes from the runway threshold on the
    /// first leg and from the waypoint generator's spawn point on the second.
    /// </summary>
    private Vector3 startPosition;

    private Quaternion startRotation;

    /// <summary>
    /// Rigidbody velocities captured right after the second-leg InitializeMission, so
    /// RestartMission can put the plane back in the same motion.
    /// </summary>
    [HideInInspector]
    private Vector3 newCityVelocity;
    [HideInInspector]
    private Vector3 newCityAngularVelocity;
    /// <summary>
    /// HUD throttle reading taken when the airplane is reactivated for the second leg.
    /// </summary>
    private float previousThrottle;

    /// <summary>
    /// One entry per engine, in the engine manager's order. RestartMission indexes it by that same
    /// order, so the engine count must not change between the snapshot and the restore.
    /// </summary>
    private TGGameManager.PreviousEngineValues[] previousEngineValues;

    /// <summary>
    /// Engine settings and a local forward velocity per airplane type, used by EasyRestoreAirplane
    /// to put the plane straight back into flight. For example, a Cessna gets a 75 units/s push
    /// along its nose and a Fighter gets 150. A type missing from this table makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<AircraftBuilder.AircraftPadrao, TGGameManager.FlyingEngineValues> flyingEngineValues = new Dictionary<AircraftBuilder.AircraftPadrao, TGGameManager.FlyingEngineValues>
    {
        {
            AircraftBuilder.AircraftPadrao.Cessna,
            new TGGameManager.FlyingEngineValues
            {
                fanRPM = 100f,
                rate = 100f,
                throttle = 1f,
                velocity = new Vector3(0f, 0f, 75f)
            }
        },
        {
            AircraftBuilder.AircraftPadrao.Fighter,
            new TGGameManager.FlyingEngineValues
            {
                fanRPM = 100f,
                rate = 100f,
                throttle = 1f,
                velocity = new Vector3(0f, 0f, 150f)
            }
        },
        {
            AircraftBuilder.AircraftPadrao.Jato,
            new TGGameManager.FlyingEngineValues
            {
                fanRPM = 100f,
                rate = 100f,
                throttle = 1f,
                velocity = new Vector3(0f, 0f, 150f)
            }
        },
        {
            AircraftBuilder.AircraftPadrao.WW2,
            new TGGameManager.FlyingEngineValues
            {
                fanRPM = 100f,
                rate = 100f,
                throttle = 1f,
                velocity = new Vector3(0f, 0f, 70f)
            }
        }
    };

    /// <summary>
    /// The order matters here. The flight figures and the waypoint back-reference must exist before
    /// LoadTerrain, because LoadTerrain goes on to LoadAirplane and InitializeMission, which
    /// generate rings. Static rigidbodies are added only after the terrain is instantiated.
    /// </summary>
    private void Awake()
    {
        this.finishCoroutineStarted = false;
        this.airplanesConfigs = base.gameObject.GetComponent<AirplanesConfigs>();
        this.flownTime = 0f;
        // These assignments overwrite fields on the shared static definition, so every later
        // reader, such as EasyRestoreAirplane's use of flyingAltitude, sees the config values and
        // not whatever the definition held before.
        TGGameManager.currentAirplane.climbRate = this.airplanesConfigs.GetClimbRate(TGGameManager.currentAirplane.airplaneType);
        TGGameManager.currentAirplane.distanceToTakeoff = this.airplanesConfigs.GetDistanceToTakeOff(TGGameManager.currentAirplane.airplaneType);
        TGGameManager.currentAirplane.flyingAltitude = this.airplanesConfigs.GetFlyingAltitude(TGGameManager.currentAirplane.airplaneType);
        TGGameManager.currentAirplane.turnRadius = this.airplanesConfigs.GetTurnRadius(TGGameManager.currentAirplane.airplaneType);
        this.waypointsGenerator = base.gameObject.GetComponent<WaypointsGenerator>();
        // This back-reference is set before the terrain load, because InitializeMission calls
        // GenerateRingsPositions during that same Awake.
        this.waypointsGenerator.gameManager = this;
        this.destinationCity = TGGameManager.currentMission.destCity.ToLower().Trim();
        // The origin is the third '_'-separated part of the mission name, so "Mission_03_Rio"
        // gives "rio". A name with fewer than three parts throws IndexOutOfRangeException.
        this.originCity = TGGameManager.currentMission.name.Split(new char[]
        {
            '_'
        })[2].ToLower().Trim();
        if (TGGameManager.goToDestinationCity)
        {
            this.LoadCityDefinition(this.destinationCity);
        }
        else
        {
            this.LoadCityDefinition(this.originCity);
        }
        // Uses whatever LoadCityDefinition stored. If no city name matched, the static keeps its
        // earlier value, which may be null.
        this.LoadTerrain(TGGameManager.currentCityDefinition.name);
        this.updateAltimeterTime = this.updateAltimeterDelay;
        this.updateAltimeterEnabled = false;
        Object.FindObjectOfType<RunwayLights>().CreateRunwayLights(this.startRunwayStartThreshold, this.endRunwayStartThreshold);
        TGMediation.ShowBanner();
        TGMediation.ResumeGame();
        // Has to run after LoadTerrain, since it walks this.terrain.
        this.StartCheckStatic();
        // ORs the Clouds layer bit into the culling mask of the camera named "Main Camera (1)", so
        // that camera also renders clouds while its other layers stay as they were.
        GameObject.Find("Main Camera (1)").GetComponent<Camera>().cullingMask |= 1 << LayerMask.NameToLayer("Clouds");
    }

    /// <summary>
    /// Runs after every Awake, so the airplane, terrain and HUD already exist here. Only the second
    /// leg asks the aircraft creator for its shadow.
    /// </summary>
    private void Start()
    {
        this.updateAltimeterEnabled = true;
        if (TGGameManager.goToDestinationCity)
        {
            Object.FindObjectOfType<TGAircraftCreator>().createShadow();
        }
        Object.FindObjectOfType<ShadowManager>().Initialize();
        this.gameOverDialog = Object.FindObjectOfType<GameOverDialog>();
        // FindObjectOfType skips inactive objects, so a dialog that sits inactive under the HUD is
        // reached by its child name instead.
        if (this.gameOverDialog == null)
        {
            this.gameOverDialog = TGGameManager.hud.transform.FindChild("GameOverBack").GetComponent<GameOverDialog>();
        }
        this.gameOverDialog.Initialize(this);
        this.destroyAircraft = Object.FindObjectOfType<TGDestroyAircraft>();
    }

    /// <summary>
    /// Collects the terrain's top-level children first, then hands each one to the recursive
    /// CheckStatic.
    /// </summary>
    private void StartCheckStatic()
    {
        GameObject[] array = new GameObject[this.terrain.transform.childCount];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = this.terrain.transform.GetChild(i).gameObject;
        }
        for (int j = 0; j < array.Length; j++)
        {
            this.CheckStatic(array[j]);
        }
    }

    /// <summary>
    /// Gives every object in the hierarchy that has a BoxCollider or MeshCollider a kinematic,
    /// gravity-free Rigidbody if it has none. The second test sees the Rigidbody added by the
    /// first, so an object with both collider types gets only one. The walk recurses depth-first
    /// through all children.
    /// </summary>
    private void CheckStatic(GameObject parent)
    {
        if (parent.GetComponent<BoxCollider>() != null && parent.GetComponent<Rigidbody>() == null)
        {
            Rigidbody rigidbody = parent.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
        }
        if (parent.GetComponent<MeshCollider>() != null && parent.GetComponent<Rigidbody>() == null)
        {
            Rigidbody rigidbody2 = parent.AddComponent<Rigidbody>();
            rigidbody2.isKinematic = true;
            rigidbody2.useGravity = false;
        }
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            this.CheckStatic(parent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Parses the full Cities XML from Resources on each call and compares names without regard to
    /// case or surrounding spaces. The first match wins. With no match, currentCityDefinition is
    /// left untouched.
    /// </summary>
    private void LoadCityDefinition(string cityName)
    {
        List<DefinitionCity> list = new List<DefinitionCity>();
        ObjectDefinition.LoadXmlIntoList<DefinitionCity>(Resources.Load<TextAsset>("Menu/Data/Cities/Cities").text, list);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].name.ToLower().Trim() == cityName.ToLower().Trim())
            {
                TGGameManager.currentCityDefinition = list[i];
                return;
            }
        }
    }

    /// <summary>
    /// True for a single-city mission (origin equals destination), or when the instantiated
    /// terrain's lowercased name contains the destination. A substring test still matches names
    /// that carry Instantiate's "(Clone)" suffix.
    /// </summary>
    public bool GetCityIsFinal()
    {
        return this.destinationCity == this.originCity || this.terrain.name.ToLower().Trim().Contains(this.destinationCity);
    }

    /// <summary>
    /// Adds the finish trigger in one of two ways. For an airport, it puts a box around the airport
    /// object's meshes. Otherwise it places a fresh final ring at the last ring position. In both
    /// cases the collider becomes a trigger and gets a FinishMissionCollider with the airport flag.
    /// </summary>
    public void CreateDestinationCollider(bool airport)
    {
        float margin = 200f;
        BoxCollider boxCollider;
        if (airport)
        {
            // The airport object's name is the first space-separated token of destRunway, for
            // example "ABC 09" gives "ABC".
            string airportCode = TGGameManager.currentMission.destRunway.Split(new char[]
            {
                ' '
            })[0];
            GameObject airportObject = GameObject.Find(airportCode);
            // Returns early if a box already exists, so repeated calls add neither a second
            // collider nor a second FinishMissionCollider.
            if (airportObject.GetComponent<BoxCollider>() != null)
            {
                return;
            }
            Transform airportTransform = airportObject.GetComponent<Transform>();
            // Builds the world-space X/Z extent of the vertices of the airport's direct children
            // and their children. The Y of each vertex is ignored.
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;
            for (int i = 0; i < airportTransform.childCount; i++)
            {
                Transform child = airportTransform.GetChild(i);
                MeshFilter component = child.GetComponent<MeshFilter>();
                if (component != null && component.sharedMesh.isReadable)
                {
                    for (int j = 0; j < component.sharedMesh.vertices.Length; j++)
                    {
                        Vector3 vector = child.TransformPoint(component.sharedMesh.vertices[j]);
                        if (vector.x < minX)
                        {
                            minX = vector.x;
                        }
                        if (vector.x > maxX)
                        {
                            maxX = vector.x;
                        }
                        if (vector.z < minZ)
                        {
                            minZ = vector.z;
                        }
                        if (vector.z > maxZ)
                        {
                            maxZ = vector.z;
                        }
                    }
                }
                for (int k = 0; k < child.childCount; k++)
                {
                    Transform child2 = child.GetChild(k);
                    component = child2.GetComponent<MeshFilter>();
                    if (component != null)
                    {
                        for (int l = 0; l < component.sharedMesh.vertices.Length; l++)
                        {
                            Vector3 vector2 = child2.TransformPoint(component.sharedMesh.vertices[l]);
                            if (vector2.x < minX)
                            {
                                minX = vector2.x;
                            }
                            if (vector2.x > maxX)
                            {
                                maxX = vector2.x;
                            }
                            if (vector2.z < minZ)
                            {
                                minZ = vector2.z;
                            }
                            if (vector2.z > maxZ)
                            {
                                maxZ = vector2.z;
                            }
                        }
                    }
                }
            }
            // Widens the extent by 200 on every side. For example, vertices with x from 1000 to
            // 1500 give minX 800 and maxX 1700, so the box is 900 wide; its height is also 200.
            minX -= margin;
            maxX += margin;
            minZ -= margin;
            maxZ += margin;
            boxCollider = airportObject.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(Mathf.Abs(maxX - minX), margin, Mathf.Abs(maxZ - minZ));
            // BoxCollider.center is local. For an unrotated, unscaled airport object at world x =
            // P with width W, the current bounds start at P − W/2, so center.x becomes minX − P +
            // W/2. That places the box's world centre at minX + W/2, the middle of the widened
            // range. The Y centre stays 0, so the box spans 100 above and below the object.
            boxCollider.center = new Vector3(minX - (boxCollider.bounds.center.x - boxCollider.bounds.extents.x), 0f, minZ - (boxCollider.bounds.center.z - boxCollider.bounds.extents.z));
        }
        else
        {
            // Replaces any earlier finish ring, so only the newest one carries the name.
            // Object.Destroy takes effect at the end of the frame.
            if (GameObject.Find("FinishCityCollider") != null)
            {
                Object.Destroy(GameObject.Find("FinishCityCollider"));
            }
            GameObject finishRing = Object.Instantiate<GameObject>(this.finalRingPrefab);
            finishRing.name = "FinishCityCollider";
            finishRing.layer = LayerMask.NameToLayer("Runway");
            Transform finishRingTransform = finishRing.GetComponent<Transform>();
            // Parented to the TerrainScript object so the ring follows the terrain transform.
            finishRingTransform.parent = Object.FindObjectOfType<TerrainScript>().gameObject.transform;
            boxCollider = finishRing.GetComponent<BoxCollider>();
            // The ring sits at the last ring position, so ringsPositions must not be empty.
            finishRingTransform.position = this.waypointsGenerator.ringsPositions[this.waypointsGenerator.ringsPositions.Count - 1].position;
            if (Object.FindObjectOfType<RotateGameObject>() != null)
            {
                Object.FindObjectOfType<RotateGameObject>().gameObject.transform.position = this.waypointsGenerator.ringsPositions[this.waypointsGenerator.ringsPositions.Count - 1].position;
            }
        }
        boxCollider.isTrigger = true;
        FinishMissionCollider finishMissionCollider = boxCollider.gameObject.AddComponent<FinishMissionCollider>();
        finishMissionCollider.airport = airport;
    }

    /// <summary>
    /// Order per frame: altimeter correction first, then ring updates, then airborne time.
    /// </summary>
    private void Update()
    {
        this.UpdateAltimeter();
        this.waypointsGenerator.UpdateRings();
        if (!this.planeControl.grounded)
        {
            this.flownTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// For example, a plane airborne for 12 s and now back on the ground can finish. A plane still
    /// on its starting runway cannot, because flownTime is 0.
    /// </summary>
    public bool CanFinishMission()
    {
        return this.flownTime > 10f && this.planeControl.grounded;
    }

    /// <summary>
    /// Loads the city bundle and takes from it the terrain prefab named assetName, its "_Materials"
    /// text and its "_MiniMap" texture. It then instantiates the terrain, remaps its materials,
    /// adds TerrainScript and finally loads the airplane. Any failure returns the game to the menu
    /// through the Loading scene.
    /// </summary>
    public void LoadTerrain(string assetName)
    {
        string url = "http://cities/" + assetName + ".bytes";
        WWW www;
        if (Caching.enabled)
        {
            // With caching on, a bundle already cached at version 1 is reused, so a changed bundle
            // is picked up only if this version number changes.
            www = WWW.LoadFromCacheOrDownload(url, 1);
        }
        else
        {
            www = new WWW(url);
        }
        // On an error the request is disposed and the game goes back to the menu, as below.
        if (www.error != null)
        {
            Debug.LogError(www.error);
            www.Dispose();
            LoadingScene.SceneToLoad = "MenuScene";
            Application.LoadLevel("Loading");
            return;
        }
        AssetBundle assetBundle = www.assetBundle;
        GameObject terrainPrefab = null;
        try
        {
            // A failure while loading or casting the prefab, including a null bundle, lands in the
            // catch, which logs and returns to the menu.
            terrainPrefab = (GameObject)assetBundle.LoadAsset(assetName);
        }
        catch
        {
            Debug.LogError("ASSET " + assetName + " com erro ! : ");
            Debug.LogError("error : " + www.error);
            Debug.LogError("size : " + www.size);
            Debug.Log("asset nula ? : " + (www.assetBundle == null));
            LoadingScene.SceneToLoad = "MenuScene";
            Application.LoadLevel("Loading");
            www.Dispose();
            return;
        }
        www.Dispose();
        www = null;
        TextAsset textAsset = (TextAsset)assetBundle.LoadAsset(assetName + "_Materials");
        this.minimapTexture = (Texture)assetBundle.LoadAsset(assetName + "_MiniMap");
        this.terrain = Object.Instantiate<GameObject>(terrainPrefab);
        // Unload(false) frees the bundle but leaves the loaded prefab, text, minimap texture and
        // the instance usable.
        assetBundle.Unload(false);
        this.ReloadChildrenMaterials(textAsset.text, this.terrain, assetName);
        this.terrain.AddComponent<TerrainScript>();
        // The airplane is loaded only once the terrain exists, because LoadAirplane searches the
        // scene for the origin runway's threshold object.
        this.LoadAirplane(1, TGGameManager.currentAirplane.name);
    }

    public Texture2D GetCockpitTexture(string textureName)
    {
        string url;
        if (MenuController.IsFullGame())
        {
            url = Path.Combine(Application.streamingAssetsPath, "cockpits/" + textureName.ToLower().Trim() + ".bytes");
            if (!url.Contains("://"))
            {
                url = "file://" + url;
            }
        }
        else
        {
            url = "http://cockpits/" + textureName.ToLower().Trim() + ".bytes";
        }
        WWW www;
        if (Caching.enabled)
        {
            www = WWW.LoadFromCacheOrDownload(url, 1);
        }
        else
        {
            www = new WWW(url);
        }
        if (www.error != null)
        {
            Debug.LogError(www.error);
            www.Dispose();
            return null;
        }
        AssetBundle assetBundle = www.assetBundle;
        www.Dispose();
        www = null;
        // The file name uses the lowercased, trimmed name, but the asset inside the bundle is
        // looked up by the name exactly as given.
        Texture2D result = assetBundle.LoadAsset<Texture2D>(textureName);
        assetBundle.Unload(false);
        return result;
    }

    /// <summary>
    /// On the first leg, downloads the airplane bundle (version is the cache version) and spawns
    /// the HUD and the airplane on the origin runway. On the second leg, it reactivates the
    /// carried-over airplane and HUD and records engine state. Both paths then initialize the HUD
    /// systems, except when the download fails, which returns before them.
    /// </summary>
    public void LoadAirplane(int version, string assetName)
    {
        string url;
        if (MenuController.IsFullGame())
        {
            url = Path.Combine(Application.streamingAssetsPath, "airplanes/" + assetName + ".bytes");
            if (!url.Contains("://"))
            {
                url = "file://" + url;
            }
        }
        else
        {
            url = "http://airplanes/" + assetName + ".bytes";
        }
        if (!TGGameManager.goToDestinationCity)
        {
            WWW www;
            if (Caching.enabled)
            {
                www = WWW.LoadFromCacheOrDownload(url, version);
            }
            else
            {
                www = new WWW(url);
            }
            if (www.error != null)
            {
                Debug.LogError(www.error);
                www.Dispose();
                return;
            }
            AssetBundle assetBundle = www.assetBundle;
            www.Dispose();
            www = null;
            GameObject airplanePrefab = (GameObject)assetBundle.LoadAsset(assetName);
            TGGameManager.hud = Object.Instantiate<GameObject>(this.hudPrefab);
            GameObject airplaneObject = Object.Instantiate<GameObject>(airplanePrefab);
            // Threshold objects are named from the runway with spaces turned into underscores, for
            // example "ABC 09" gives "Runway_ABC_09_Threshold".
            GameObject originThreshold = GameObject.Find("Runway_" + TGGameManager.currentMission.originRunway.Replace(" ", "_") + "_Threshold");
            Vector3 quadMiddle = Util.GetQuadMiddle(originThreshold);
            // The spawn point is the threshold quad's middle, lowered by half a unit.
            quadMiddle.y -= 0.5f;
            this.startPosition = quadMiddle;
            Texture2D cockpitTexture = this.GetCockpitTexture(TGGameManager.currentAirplane.cockpitTexture);
            airplaneObject.GetComponent<TGAircraftCreator>().install(cockpitTexture);
            airplaneObject.transform.position = quadMiddle;
            // Keeps the threshold's pitch and roll and turns the yaw by 90° to line up with the
            // runway.
            airplaneObject.transform.rotation = Quaternion.Euler(originThreshold.transform.rotation.eulerAngles.x, originThreshold.transform.rotation.eulerAngles.y + 90f, originThreshold.transform.rotation.eulerAngles.z);
            this.startRotation = airplaneObject.transform.rotation;
            assetBundle.Unload(false);
            // The prefab must have a child named "Collider". Only its children named "Corpo" or
            // "Cube" get collision testing.
            Transform colliders = airplaneObject.transform.FindChild("Collider");
            for (int i = 0; i < colliders.childCount; i++)
            {
                if (colliders.GetChild(i).name == "Corpo" || colliders.GetChild(i).name == "Cube")
                {
                    colliders.GetChild(i).gameObject.AddComponent<AirplaneCollisionTest>();
                }
            }
            this.InitializeMission(airplaneObject);
        }
        else
        {
            // This airplane was hidden and kept alive by FinishMission on the first leg.
            TGGameManager.airplane.gameObject.SetActive(true);
            TGEngine[] engines = Object.FindObjectOfType<TGEnginesManager>().engines;
            // Snapshot of each engine's state at arrival, which RestartMission restores on this
            // leg.
            this.previousEngineValues = new TGGameManager.PreviousEngineValues[engines.Length];
            for (int j = 0; j < engines.Length; j++)
            {
                this.previousEngineValues[j] = new TGGameManager.PreviousEngineValues
                {
                    throttle = engines[j].throttle,
                    fanRPM = engines[j].FanRPM,
                    rate = engines[j].rate
                };
            }
            TGGameManager.hud.gameObject.SetActive(true);
            this.previousThrottle = Object.FindObjectOfType<HUDThrottle>().GetThrottle();
            // The previous scene's terrain is gone after the scene load, so the wheels are pointed
            // at the new TerrainScript.
            Object.FindObjectOfType<TGWheelsManager>().terrainScript = Object.FindObjectOfType<TerrainScript>();
            // Assigned only on this leg, which is also the only path where InitializeMission uses
            // it.
            this.airplaneController = TGGameManager.airplane.GetComponent<AirplaneController>();
            this.InitializeMission(TGGameManager.airplane);
            // Read after InitializeMission, because airplaneTransform is assigned there.
            this.newCityVelocity = this.airplaneTransform.GetComponent<Rigidbody>().velocity;
            this.newCityAngularVelocity = this.airplaneTransform.GetComponent<Rigidbody>().angularVelocity;
        }
        Object.FindObjectOfType<HUDInfoMinimap>().Initialize();
        Object.FindObjectOfType<HUDATC>().Initialize();
        Object.FindObjectOfType<TGDestroyAircraft>().Initialize();
        Object.FindObjectOfType<ReflectionProbeUpdate>().Initialize();
        this.StopAutomaticAnimations();
    }

    /// <summary>
    /// Sets currentTime to the current sky hour plus the distance between the two city centres
    /// divided by the plane's IAS, wrapped below 24. For example, hour 22 with distance 750 and IAS
    /// 150 gives 27, which becomes 3. Both cities must exist in citiesDefinitions, or an index of
    /// −1 throws. It is only called when origin and destination differ.
    /// </summary>
    private void CalculateNextTime()
    {
        int originIndex = -1;
        int destinationIndex = -1;
        for (int i = 0; i < MenuController.citiesDefinitions.Count; i++)
        {
            if (MenuController.citiesDefinitions[i].name.ToLower().Trim() == this.originCity.ToLower().Trim())
            {
                originIndex = i;
            }
            else if (MenuController.citiesDefinitions[i].name.ToLower().Trim() == this.destinationCity.ToLower().Trim())
            {
                destinationIndex = i;
            }
            if (originIndex != -1 && destinationIndex != -1)
            {
                break;
            }
        }
        // Each city's centre is the mean of top/bottom and of left/right, passed as latitude and
        // longitude in degrees, with the result in kilometres.
        float distance = this.DistanceTo((MenuController.citiesDefinitions[originIndex].top + MenuController.citiesDefinitions[originIndex].bottom) / 2f, (MenuController.citiesDefinitions[originIndex].left + MenuController.citiesDefinitions[originIndex].right) / 2f, (MenuController.citiesDefinitions[destinationIndex].top + MenuController.citiesDefinitions[destinationIndex].bottom) / 2f, (MenuController.citiesDefinitions[destinationIndex].left + MenuController.citiesDefinitions[destinationIndex].right) / 2f, 'K');
        float hour = Object.FindObjectOfType<TOD_Sky>().Cycle.Hour;
        TGGameManager.currentTime = hour + distance / Object.FindObjectOfType<TGPlaneControl>().IAS;
        while (TGGameManager.currentTime > 24f)
        {
            TGGameManager.currentTime -= 24f;
        }
    }

    /// <summary>
    /// Ends the mission in one of two ways. A successful first leg between distinct cities goes on
    /// to the destination scene. Every other case records progress on success and returns to the
    /// menu.
    /// </summary>
    public void FinishMission(bool success)
    {
        Object.FindObjectOfType<ReflectionProbeUpdate>().StopProcessing();
        Time.timeScale = 1f;
        base.gameObject.AddComponent<Camera>();
        // CalculateNextTime runs before anything is deactivated, since its FindObjectOfType
        // lookups only see active objects. The airplane, HUD and Joystick are then hidden and kept
        // through the scene load, and the next Awake finds goToDestinationCity set.
        if (success && !TGGameManager.goToDestinationCity && this.originCity.ToLower().Trim() != this.destinationCity.ToLower().Trim())
        {
            TGGameManager.goToDestinationCity = true;
            this.CalculateNextTime();
            TGGameManager.airplane.gameObject.SetActive(false);
            TGGameManager.hud.gameObject.SetActive(false);
            Object.DontDestroyOnLoad(TGGameManager.airplane);
            Object.DontDestroyOnLoad(TGGameManager.hud);
            Object.DontDestroyOnLoad(GameObject.Find("Joystick"));
            LoadingScene.SceneToLoad = "GameScene";
            Application.LoadLevel("Loading");
            return;
        }
        // Missions starting with "Mission_00_" record no progress. Otherwise this one is marked
        // done and the next number for the same city is unlocked: "Mission_03_Rio" unlocks
        // "Mission_04_Rio", "Mission_09_Rio" unlocks "Mission_10_Rio" without zero padding, and
        // "Mission_10_Rio" unlocks nothing because 11 is not below 11.
        if (success && !TGGameManager.currentMission.name.StartsWith("Mission_00_"))
        {
            PlayerPrefsHelper.SetMissionStatus(TGGameManager.currentAirplane.name, TGGameManager.currentMission.name, MissionStatus.Done);
            string[] nameParts = TGGameManager.currentMission.name.Split(new char[]
            {
                '_'
            });
            int nextNumber = int.Parse(nameParts[1]) + 1;
            if (nextNumber < 11)
            {
                PlayerPrefsHelper.SetMissionStatus(TGGameManager.currentAirplane.name, nameParts[0] + "_" + ((nextNumber >= 10) ? nextNumber.ToString() : ("0" + nextNumber)) + "_" + nameParts[2], MissionStatus.Unlocked);
            }
        }

        if (success)
        {
            // Any success that reaches this point adds a reward, including completed second legs
            // and "Mission_00_" missions.
            TGMediation.AddRewardCount(1);
        }

        // The objects kept across scenes are destroyed here so they do not carry into the menu.
        Object.Destroy(TGGameManager.airplane);
        Object.Destroy(TGGameManager.hud);
        Object.Destroy(GameObject.Find("Joystick"));

        LoadingScene.SceneToLoad = "MenuScene";
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Called from both LoadAirplane paths. On the second leg it moves the plane to the waypoint
    /// generator's spawn point and records that pose, keeping the rotation the plane arrived with.
    /// It then caches the transform and plane control, regenerates rings and forces a garbage
    /// collection.
    /// </summary>
    public void InitializeMission(GameObject _airplane)
    {
        this.myTransform = base.GetComponent<Transform>();
        TGGameManager.airplane = _airplane;
        if (TGGameManager.goToDestinationCity)
        {
            RingPosition secondCityAirplaneSpawnPosition = this.waypointsGenerator.GetSecondCityAirplaneSpawnPosition();
            TGGameManager.airplane.transform.position = secondCityAirplaneSpawnPosition.position;
            this.startPosition = secondCityAirplaneSpawnPosition.position;
            this.startRotation = TGGameManager.airplane.transform.rotation;
        }
        this.airplaneTransform = TGGameManager.airplane.GetComponent<Transform>();
        this.planeControl = FindObjectOfType<TGPlaneControl>();
        this.waypointsGenerator.GenerateRingsPositions();
        System.GC.Collect();
        if (TGGameManager.goToDestinationCity)
        {
            this.airplaneController.UpdateObjectsForPositions();
        }
    }

    /// <summary>
    /// Every time more than 5 s have passed, this hands planeControl the height of the runway
    /// threshold nearer to the plane, comparing squared distances. For example, with the start
    /// threshold at y = 12 and the end threshold at y = 30, a plane nearer the end gets 30. If one
    /// threshold is null, the other's height is applied once and updates stop.
    /// </summary>
    private void UpdateAltimeter()
    {
        this.updateAltimeterTime += Time.deltaTime;
        if (this.updateAltimeterTime > this.updateAltimeterDelay && this.updateAltimeterEnabled)
        {
            if (this.endRunwayStartThreshold == null)
            {
                this.planeControl.updateAltimeterCorrection(this.startRunwayStartThreshold.transform.position.y);
                this.updateAltimeterEnabled = false;
                return;
            }
            if (this.startRunwayStartThreshold == null)
            {
                this.planeControl.updateAltimeterCorrection(this.endRunwayStartThreshold.transform.position.y);
                this.updateAltimeterEnabled = false;
                return;
            }
            this.planeControl.updateAltimeterCorrection((this.startRunwayStartThreshold.transform.position - this.planeControl.transform.position).sqrMagnitude < (this.endRunwayStartThreshold.transform.position - this.planeControl.transform.position).sqrMagnitude ? this.startRunwayStartThreshold.transform.position.y : this.endRunwayStartThreshold.transform.position.y);
            this.updateAltimeterTime = 0f;
        }
    }

    /// <summary>
    /// Turns the "_Materials" text into a lookup table and applies it to the whole terrain
    /// hierarchy. Values can keep a trailing '\r' from CRLF text; both consumers trim them before
    /// use.
    /// </summary>
    private void ReloadChildrenMaterials(string materials, GameObject map, string cityName)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string[] array = materials.Split(new char[]
        {
            '\n'
        }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < array.Length; i++)
        {
            string[] array2 = array[i].Split(new char[]
            {
                '/'
            });
            // Lines that split into more than three parts are skipped as well.
            if (array2.Length == 3)
            {
                // Each line has the form "object/texture/name" or "object/name". A line with no
                // '/' is skipped, and a duplicate key throws on Add.
                dictionary.Add(array2[0] + "/" + array2[1], array2[2]);
            }
            else if (array2.Length == 2)
            {
                dictionary.Add(array2[0], array2[1]);
            }
        }
        this.SetPreviousMaterial(map, ref dictionary, cityName);
    }

    /// <summary>
    /// Recursive walk over the terrain. The object named "&lt;city&gt;_terrain" has its rendered
    /// children given texture scales and Geotypic textures looked up as "childName/slot". Any
    /// object with a renderer whose name is a key gets a runway material, and every child is then
    /// visited the same way.
    /// </summary>
    private void SetPreviousMaterial(GameObject parent, ref Dictionary<string, string> materials, string cityName)
    {
        Renderer component = parent.GetComponent<Renderer>();
        // cityName is the bundle asset name, so for example "rio" matches an object named
        // "Rio_Terrain".
        if (parent.name.ToLower() == cityName.ToLower() + "_terrain")
        {
            this.terrainParts = parent.GetComponent<Transform>();
            for (int i = 0; i < parent.GetComponent<Transform>().childCount; i++)
            {
                string name = parent.transform.GetChild(i).gameObject.name;
                Renderer component2 = parent.transform.GetChild(i).GetComponent<Renderer>();
                if (!(component2 == null))
                {
                    // Renderer.material returns an instance owned by this renderer, so the scale
                    // and texture changes below leave the shared material asset unchanged.
                    Material sharedMaterial = component2.material;
                    // Scales are picked by substring of the material name. In each branch,
                    // _CityLow is twice the _WaterTexture scale, and names matching none of the
                    // three substrings get the last pair.
                    if (sharedMaterial.name.ToLower().Contains("hawaii"))
                    {
                        sharedMaterial.SetTextureScale("_WaterTexture", new Vector2(18.75f, 18.75f));
                        sharedMaterial.SetTextureScale("_CityLow", new Vector2(37.5f, 37.5f));
                    }
                    else if (sharedMaterial.name.ToLower().Contains("sidney"))
                    {
                        sharedMaterial.SetTextureScale("_WaterTexture", new Vector2(18f, 18f));
                        sharedMaterial.SetTextureScale("_CityLow", new Vector2(36f, 36f));
                    }
                    else if (sharedMaterial.name.ToLower().Contains("saint"))
                    {
                        sharedMaterial.SetTextureScale("_WaterTexture", new Vector2(7.625f, 7.625f));
                        sharedMaterial.SetTextureScale("_CityLow", new Vector2(15.25f, 15.25f));
                    }
                    else
                    {
                        sharedMaterial.SetTextureScale("_WaterTexture", new Vector2(19.25f, 19.25f));
                        sharedMaterial.SetTextureScale("_CityLow", new Vector2(38.5f, 38.5f));
                    }
                    string[] textures;
                    // A water-shader material fills only its water slot.
                    if (sharedMaterial.shader.name == "JaldeRex/Water")
                    {
                        textures = new string[]
                        {
                            "_WaterTexture"
                        };
                    }
                    else
                    {
                        textures = new string[]
                        {
                            "_WaterTexture",
                            "_CityLow",
                            "_CityHigh",
                            "_Barrenlands",
                            "_Wetlands",
                            "_Forest",
                            "_Farm"
                        };
                    }
                    for (int j = 0; j < textures.Length; j++)
                    {
                        // The table must hold "childName/slot" for every slot, even for water,
                        // because this lookup runs before the water override. A missing key throws
                        // KeyNotFoundException.
                        string text = materials[name + "/" + textures[j]];
                        if (sharedMaterial.shader.name == "JaldeRex/Water")
                        {
                            text = "Geotypic-Water";
                        }
                        // Resources.Load returns null for a missing texture, which then leaves
                        // that slot empty.
                        Texture texture = Resources.Load<Texture>("Terrain/Geotypic/Textures/" + text.Trim());
                        sharedMaterial.SetTexture(textures[j], texture);
                    }
                    parent.transform.GetChild(i).GetComponent<Renderer>().enabled = false;
                    parent.transform.GetChild(i).GetComponent<Renderer>().enabled = true;
                }
            }
        }
        // Object-level material swap, which applies at every depth of the hierarchy.
        if (component != null && materials.ContainsKey(parent.name))
        {
            component.sharedMaterial = this.GetMaterialByName(materials[parent.name]);
        }
        for (int k = 0; k < parent.GetComponent<Transform>().childCount; k++)
        {
            this.SetPreviousMaterial(parent.GetComponent<Transform>().GetChild(k).gameObject, ref materials, cityName);
        }
    }

    /// <summary>
    /// Picks the material folder from a known prefix. For example, " asphalt_old" is trimmed to
    /// "asphalt_old" and loads "Terrain/Runways/Materials/Asphalt/asphalt_old". A name with no
    /// known prefix uses its own lowercased form as the folder, so "Metal" loads ".../metal/Metal".
    /// </summary>
    private Material GetMaterialByName(string name)
    {
        name = name.Trim();
        string text = name.ToLower().Trim();
        if (text.StartsWith("asphalt"))
        {
            text = "Asphalt";
        }
        else if (text.StartsWith("concrete"))
        {
            text = "Concrete";
        }
        else if (text.StartsWith("dirt"))
        {
            text = "Dirt";
        }
        else if (text.StartsWith("grass"))
        {
            text = "Grass";
        }
        else if (text.StartsWith("gravel"))
        {
            text = "Gravel";
        }
        else if (text.StartsWith("snow"))
        {
            text = "Snow";
        }
        return Resources.Load<Material>("Terrain/Runways/Materials/" + text + "/" + name);
    }

    /// <summary>
    /// Great-circle distance by the spherical law of cosines. The central angle in degrees is
    /// multiplied by 60 nautical miles per degree and 1.1515 statute miles per nautical mile,
    /// giving statute miles, which are then converted. For example, two equator points 1° of
    /// longitude apart give 69.09 miles, or about 111.19 km with 'K'.
    /// </summary>
    public float DistanceTo(double lat1, double lon1, double lat2, double lon2, char unit = 'K')
    {
        double lat1Rad = System.Math.PI * lat1 / 180.0;
        double lat2Rad = System.Math.PI * lat2 / 180.0;
        double theta = lon1 - lon2;
        double thetaRad = System.Math.PI * theta / 180.0;
        double cosAngle = System.Math.Sin(lat1Rad) * System.Math.Sin(lat2Rad) + System.Math.Cos(lat1Rad) * System.Math.Cos(lat2Rad) * System.Math.Cos(thetaRad);
        double dist = System.Math.Acos(cosAngle);
        dist = dist * 180.0 / System.Math.PI;
        dist = dist * 60.0 * 1.1515;
        if (unit == 'K')
        {
            return (float)(dist * 1.609344);
        }
        if (unit == 'N')
        {
            return (float)(dist * 0.8684);
        }
        // 'M' and any unrecognised unit both return statute miles.
        if (unit != 'M')
        {
            return (float)dist;
        }
        return (float)dist;
    }

    /// <summary>
    /// Puts a wrecked plane straight back into flight. On a first leg between distinct cities, it
    /// is placed on the route toward the destination. Otherwise it is placed on final approach to
    /// the end runway threshold. Both placements reset engines, throttle, terrain position and
    /// minimap time.
    /// </summary>
    public void EasyRestoreAirplane()
    {
        this.destroyAircraft.RestoreAirplane();
        TGEngine[] engines = Object.FindObjectOfType<TGEnginesManager>().engines;
        TGGameManager.FlyingEngineValues flyingEngineValues = this.flyingEngineValues[TGGameManager.currentAirplane.airplaneType];
        this.airplaneTransform.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        for (int i = 0; i < engines.Length; i++)
        {
            engines[i].throttle = flyingEngineValues.throttle;
            engines[i].FanRPM = flyingEngineValues.fanRPM;
            engines[i].rate = flyingEngineValues.rate;
        }
        Object.FindObjectOfType<HUDThrottle>().SetThrottle(1f);
        this.terrain.transform.position = Vector3.zero;
        Object.FindObjectOfType<HUDInfoMinimap>().ResetTime();
        // The bearing between the city centres uses top/bottom as the Y axis and left/right as the
        // X axis, and 57.29578 converts radians to degrees.
        if (!TGGameManager.goToDestinationCity && this.originCity.ToLower().Trim() != this.destinationCity.ToLower().Trim())
        {
            DefinitionCity originCity = MenuController.citiesDefinitions.Where((DefinitionCity c) => c.name.ToLower().Trim() == this.originCity.ToLower().Trim()).First<DefinitionCity>();
            DefinitionCity destinationCity = MenuController.citiesDefinitions.Where((DefinitionCity c) => c.name.ToLower().Trim() == this.destinationCity.ToLower().Trim()).First<DefinitionCity>();
            float originCityY = (originCity.top + originCity.bottom) / 2f;
            float originCityX = (originCity.left + originCity.right) / 2f;
            float destinationCityY = (destinationCity.top + destinationCity.bottom) / 2f;
            float destinationCityX = (destinationCity.left + destinationCity.right) / 2f;
            float angle = Mathf.Atan2(destinationCityY - originCityY, destinationCityX - originCityX) * 57.29578f;
            RingPosition point = new RingPosition
            {
                position = TGGameManager.airplane.transform.position,
                rotation = TGGameManager.airplane.transform.rotation
            };
            point = this.waypointsGenerator.GetCityTravelPosition(point, angle);
            Vector2 a = new Vector2(TGGameManager.airplane.transform.position.x, TGGameManager.airplane.transform.position.z);
            Vector2 b = new Vector2(point.position.x, point.position.z);
            // Stops 5000 units short of the travel point, or stays in place if it is nearer than
            // that. For example, 8000 away moves 3000, while 3000 away gives max(0, −2000) = 0, so
            // it does not move.
            Vector2 vector = Vector2.MoveTowards(a, b, Mathf.Max(0f, Vector2.Distance(a, b) - 5000f));
            RaycastHit raycastHit;
            float travelAltitude = TGGameManager.currentAirplane.flyingAltitude;
            // A ray cast down from height 20000 finds the ground. If it hits nothing, the altitude
            // is counted from y = 0.
            if (Physics.Raycast(new Vector3(vector.x, 20000f, vector.y), Vector3.down, out raycastHit))
            {
                travelAltitude += raycastHit.point.y;
            }
            
            this.airplaneTransform.position = new Vector3(vector.x, travelAltitude, vector.y);
            this.airplaneTransform.LookAt(new Vector3(b.x, travelAltitude, b.y));
            // VelocityChange adds the velocity at once regardless of mass, and because the force
            // is relative it acts along the new facing.
            this.airplaneTransform.gameObject.GetComponent<Rigidbody>().AddRelativeForce(flyingEngineValues.velocity, ForceMode.VelocityChange);
            this.waypointsGenerator.GenerateRingsPositions();
            return;
        }
        RaycastHit raycastHit2;
        float approachAltitude = TGGameManager.currentAirplane.flyingAltitude;
        if (Physics.Raycast(new Vector3(this.endRunwayStartThreshold.transform.position.x, 20000f, this.endRunwayStartThreshold.transform.position.z), Vector3.down, out raycastHit2))
        {
            approachAltitude += raycastHit2.point.y;
        }
        RingPosition finalApproachPosition = this.waypointsGenerator.GetFinalApproachPosition(this.endRunwayStartThreshold, approachAltitude);
        this.airplaneTransform.position = finalApproachPosition.position;
        this.airplaneTransform.rotation = finalApproachPosition.rotation;
        // Moves the plane 500 units along its own forward axis after it takes the approach
        // rotation.
        this.airplaneTransform.Translate(0f, 0f, 500f, Space.Self);
        this.airplaneTransform.gameObject.GetComponent<Rigidbody>().AddRelativeForce(flyingEngineValues.velocity, ForceMode.VelocityChange);
        this.waypointsGenerator.GenerateLandingPositions();
    }

    /// <summary>
    /// On the first leg, lowers the gear, stops the plane, shuts the engines and marks it grounded.
    /// On the second leg, restores the velocities and engine values saved on arrival. Both legs
    /// then reset the sky hour, terrain, start pose, rings, airborne time and minimap time.
    /// </summary>
    [System.Obsolete("Este método renascia na origem do mapa, para facilitar para o jogador agora é usado EasyRestoreAirplane")]
    public void RestartMission()
    {
        this.destroyAircraft.RestoreAirplane();
        TGEngine[] engines = Object.FindObjectOfType<TGEnginesManager>().engines;
        if (!TGGameManager.goToDestinationCity)
        {
            GearManager gearManager = Object.FindObjectOfType<GearManager>();
            if (gearManager.GEAR_STATE != GearManager.GEAR_DOWN)
            {
                gearManager.ForceGearDown();
            }
            this.airplaneTransform.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.airplaneTransform.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            for (int i = 0; i < engines.Length; i++)
            {
                engines[i].throttle = 0f;
                engines[i].FanRPM = 0f;
                engines[i].rate = 0f;
            }
            Object.FindObjectOfType<HUDThrottle>().ResetThrottle();
            this.planeControl.grounded = true;
        }
        else
        {
            this.airplaneTransform.gameObject.GetComponent<Rigidbody>().velocity = this.newCityVelocity;
            this.airplaneTransform.gameObject.GetComponent<Rigidbody>().angularVelocity = this.newCityAngularVelocity;
            for (int j = 0; j < engines.Length; j++)
            {
                // Depends on the snapshot taken in the second-leg branch of LoadAirplane, in the
                // same engine order.
                engines[j].throttle = this.previousEngineValues[j].throttle;
                engines[j].FanRPM = this.previousEngineValues[j].fanRPM;
                engines[j].rate = this.previousEngineValues[j].rate;
            }
            Object.FindObjectOfType<HUDThrottle>().SetThrottle(this.previousThrottle);
        }
        Object.FindObjectOfType<TOD_Sky>().Cycle.Hour = TGGameManager.currentTime;
        this.terrain.transform.position = Vector3.zero;
        this.airplaneTransform.position = this.startPosition;
        this.airplaneTransform.rotation = this.startRotation;
        this.waypointsGenerator.GenerateRingsPositions();
        this.flownTime = 0f;
        Object.FindObjectOfType<HUDInfoMinimap>().ResetTime();
    }

    /// <summary>
    /// Looks for the centre-of-gravity pivot under three names in turn, and the last lookup throws
    /// if none of them exists. It then turns off automatic playback on the Animation components of
    /// the pivot's direct children only.
    /// </summary>
    public void StopAutomaticAnimations()
    {
        Transform pivot;
        if (GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]") != null)
        {
            pivot = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]").transform;
        }
        else if (GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]001") != null)
        {
            pivot = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]001").transform;
        }
        else
        {
            pivot = GameObject.Find("[PIVOT_CENTER_OF_GRAVITY]002").transform;
        }
        for (int i = 0; i < pivot.childCount; i++)
        {
            Animation anim = pivot.GetChild(i).gameObject.GetComponent<Animation>();
            if (anim != null)
            {
                anim.playAutomatically = false;
            }
        }
    }

    /// <summary>
    /// velocity is a local-space velocity change, and the engine fields are written to every
    /// engine.
    /// </summary>
    private struct FlyingEngineValues
    {
        public Vector3 velocity;

        public float throttle;

        public float fanRPM;

        public float rate;
    }

    /// <summary>
    /// One engine's state, captured on arrival for the second leg.
    /// </summary>
    private struct PreviousEngineValues
    {
        public float throttle;

        public float fanRPM;

        public float rate;
    }
}
