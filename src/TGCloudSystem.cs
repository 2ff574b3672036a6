/*
 * Builds the weather from saved PlayerPrefs once a TOD_Sky exists: time, date and cloud type, a
 * camera-mounted cloud effect and a rain particle system. Update polls TOD_Sky.Instance until it
 * is found, then on every 10th frame sets the rain target from the storm atmosphere and rebuilds
 * the ring of clouds if the cloud type changed. Rain emission moves one unit per frame toward its
 * target, and the rain object follows the camera, tilted by airspeed. Each cloud spawned by
 * updateSky receives the shared effect reference that TGCloud toggles.
 */
using UnityEngine;
using System.Collections;

public class TGCloudSystem : MonoBehaviour {

    public GameObject prefabEffectOnCamera;

    public GameObject[] prefCloud;

    TOD_Sky sky;

    TGEffectCloudOnCamera effectOnCamera;

    /// <summary>
    /// Frame counter that gates the every-10th-frame weather checks.
    /// </summary>
    int ctd;

	public GameObject prefabRain;
	GameObject rain;
    bool isRaining;
    ParticleSystem rainParticleSystem;

    GameCamera gameCamera;

	int rainMaxEmission = 80;
	/// <summary>
	/// rainEmission is the current rate and rainHasToBe the target it steps toward.
	/// </summary>
	int rainEmission;
	int rainHasToBe;

    Vector3 desloc;

    TOD_WeatherManager weatherManager;

    /// <summary>
    /// The last cloud type applied by updateSky; a mismatch triggers a rebuild.
    /// </summary>
    TOD_WeatherManager.CloudType cloudState;

    ArrayList lstClouds;

    TGPlaneControl plane;

    float cloudScale = 5000;
    // Use this for initialization
    void Start () {
	
	}

    void startSky() {
        sky = FindObjectOfType<TOD_Sky> ();

        if(sky != null) {
            CancelInvoke ("findSky");
            // Keys that were never saved read as 0, which gives hour 0 and a clear sky.
            int hour = PlayerPrefs.GetInt (WeatherManager.prefixWeather + "HOUR");
            int minute = PlayerPrefs.GetInt (WeatherManager.prefixWeather + "MINUTE");
            int ampm = PlayerPrefs.GetInt (WeatherManager.prefixWeather + "AMPM");

            int month = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "MONTH");
            int day = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "DAY");
            int year = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "YEAR");

            int weather = PlayerPrefs.GetInt(WeatherManager.prefixWeather + "WEATHER");

            // ampm 0 keeps the hour as it is, any other value adds 12. For example hour 3, minute
            // 30 and ampm 1 give 15.5.
            sky.Cycle.Hour = hour + ((ampm == 0) ? 0 : 12) + (minute/60f);
            
            // The saved month is zero-based.
            sky.Cycle.Month = month + 1;
            sky.Cycle.Year = year;
            sky.Cycle.Day = day;

            weatherManager = sky.GetComponent<TOD_WeatherManager>();

            weatherManager.Atmosphere = TOD_WeatherManager.AtmosphereType.Clear;

             // Weather values outside 0–3 leave Clouds as the weather manager already has it.
             switch(weather) {
                case 0://céu limpo
                    weatherManager.Clouds = TOD_WeatherManager.CloudType.None;
                    break;
                case 1://poucas nuvens
                    weatherManager.Clouds = TOD_WeatherManager.CloudType.Few;
                    break;
                case 2://nublado
                    weatherManager.Clouds = TOD_WeatherManager.CloudType.Scattered;
                    break;
                case 3://chuva
                    weatherManager.Clouds = TOD_WeatherManager.CloudType.Overcast;
                    weatherManager.Atmosphere = TOD_WeatherManager.AtmosphereType.Storm;
                    break;
            }

            lstClouds = new ArrayList ();

            gameCamera = FindObjectOfType<GameCamera> ();

            //restart clouds on camera

            GameObject effectOnCamera = Instantiate (prefabEffectOnCamera);
			// The effect sits 5 units in front of the camera child named "Main Camera (3)".
			effectOnCamera.transform.parent = gameCamera.transform.Find ("Main Camera (3)");
            effectOnCamera.transform.localPosition = new Vector3 (0, 0, 5);
            effectOnCamera.transform.localRotation = Quaternion.identity;

            this.effectOnCamera = effectOnCamera.GetComponent<TGEffectCloudOnCamera>();
            // Stays hidden until a TGCloud trigger is entered.
            effectOnCamera.SetActive (false);

            //restart rain

			rain = Instantiate (prefabRain);

            rainParticleSystem = rain.GetComponentInChildren<ParticleSystem> ();
			rainMaxEmission = 80;
			rainEmission = 0;
			// Rain starts at zero emission; Update ramps it up.
			rainParticleSystem.emissionRate = rainEmission;

            updateSky ();
            // After 0.1 s the sky's Light and Ambient update intervals are set to 1.
            Invoke ("returnSkyIntervalToNormal", 0.1f);
        }
    }

    void returnSkyIntervalToNormal() {
        sky.Light.UpdateInterval = 1;
		sky.Ambient.UpdateInterval = 1;
	}

    /// <summary>
    /// Chooses a count, a base distance and a scale from the cloud type, destroys the previous
    /// clouds, and spawns a new ring around the origin.
    /// </summary>
    void updateSky() {

        float numClouds = 0;
        float min = 0;

        cloudState = weatherManager.Clouds;

        switch (weatherManager.Clouds) {
            case TOD_WeatherManager.CloudType.None ://céu limpo
                numClouds = 0;
                min = 0;
                cloudScale = 5000f;
                break;
            case TOD_WeatherManager.CloudType.Few ://poucas nuvens
                numClouds = 5;
				min = 200;
                cloudScale = 5000f;
                break;
            case TOD_WeatherManager.CloudType.Scattered:
            case TOD_WeatherManager.CloudType.Broken://nublado
                numClouds = 10;
				min = 150;
                cloudScale = 10000f;
                break;
            case TOD_WeatherManager.CloudType.Overcast://chuva
                numClouds = 10;
				min = 200;
                cloudScale = 20000f;
                break;
        }

        Vector3 posNuvem = Vector3.zero;

        Vector3 angles = Vector3.zero;

        posNuvem.y = 1000;

		// The guard avoids division by zero. With no clouds the loop below does not run.
		float step = 360f / (numClouds == 0 ? 1 : numClouds);

        TerrainScript terrain = FindObjectOfType<TerrainScript>();

        if(lstClouds !=null && lstClouds.Count > 0) {
			for(int i=0; i<lstClouds.Count; i++) {
                GameObject toDestroyNuvem = (GameObject)lstClouds [i];
                Destroy (toDestroyNuvem);
            }
        }

        lstClouds.Clear ();
        lstClouds = new ArrayList ();

        for (int i = 0; i < numClouds; i++) {
            // Each cloud is turned one step further around y and placed 6 units higher, so the
            // first cloud sits at 1006. Its distance is min*(1+r) with r an integer from 0 to 99;
            // for Few that is 200 to 20000.
            GameObject nuvem = Instantiate(prefCloud[Random.Range(0, prefCloud.Length)], Vector3.zero, Quaternion.identity);
			angles.y += step;
            posNuvem.y += 6;

            nuvem.transform.position = posNuvem;
            nuvem.transform.Rotate (angles);
            nuvem.transform.Translate (Vector3.forward*(min+ (min*Random.Range(0, 100))));

			nuvem.transform.localScale = new Vector3 (cloudScale, cloudScale, cloudScale);

            // A TerrainScript must exist. The local rotation set next is relative to the terrain
            // and overrides the Rotate above.
            nuvem.transform.parent = terrain.transform;

            nuvem.transform.localEulerAngles = new Vector3 (90, 0, Random.Range (0, 360));

            TGCloud cloud = nuvem.GetComponent<TGCloud> ();

            cloud.effectOnCamera = effectOnCamera;

			lstClouds.Add(nuvem);
        }
    }

	// Update is called once per frame
	void Update () {

        if(sky == null) {
            sky = TOD_Sky.Instance;

            if(sky!=null) {
                startSky ();
            }
        }

        if(weatherManager == null) {
            return;
        }

        ctd++;
        // Weather state is checked only every 10th frame.
        if (ctd%10 == 0) {

            if(weatherManager.Atmosphere == TOD_WeatherManager.AtmosphereType.Storm) {
                isRaining = true;
            }
            else {
                isRaining = false;
            }

			rainHasToBe = isRaining? rainMaxEmission: 0;

            if(cloudState != weatherManager.Clouds) {
                updateSky ();
            }
        }

        // The block keeps running while emission is non-zero, so rain fades out after a storm
        // ends.
        if(isRaining || rainEmission != 0) {

            // The first pass only finds the plane and parents the rain to it; emission begins on
            // the next frame.
            if(plane == null) {
                plane = FindObjectOfType<TGPlaneControl>();
                rain.transform.parent = plane.transform;
                rain.transform.localPosition = new Vector3 (0, 100, 0);
				rain.transform.localEulerAngles = Vector3.zero;
            }
            else {
				
                // The world position is set to the camera, which overrides the local offset set on
                // parenting.
                desloc = gameCamera.transform.position;
                rain.transform.position = desloc;
				// At the target the value steps down, so it alternates between the target-1 and
				// the target.
				rainEmission = (rainEmission < rainHasToBe) ? rainEmission+1 : rainEmission- 1;
				rainParticleSystem.emissionRate = rainEmission;

                desloc = rain.transform.localEulerAngles;

                // The tilt is twice the IAS capped at 110; an IAS of 40 gives 80.
                float vel = plane.IAS*2f;

                vel = vel > 110 ? 110 : vel;

                desloc.y = -90;
                desloc.z = -vel;

				rain.transform.localEulerAngles = desloc;
				
			}
        }
	}
}
