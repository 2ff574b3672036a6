/*
 * Turns the parent aircraft into a crash scene and back. Initialize must run first: it caches the
 * parent Rigidbody, the child meshes, the explosion prefab and an ordered list of points to
 * explode. DestroyAirplane detaches and reframes the camera, hides the model, stops the engines
 * and shadow, gives each child mesh its own collider and rigidbody after saving its state, and
 * starts a chain of timed explosions. LateUpdate then damps the parent velocity and orbits the
 * camera. RestoreAirplane undoes these steps from the saved state and removes every Detonator in
 * the scene.
 */
using UnityEngine;
using System.Collections;

public class TGDestroyAircraft : MonoBehaviour {

    public Material aircraftMaterial;

	Rigidbody rPai;

	MeshRenderer[] meshs;

    [HideInInspector]
    public bool isDestroyed = false;

    GameObject explosionPrefab;

    GameCamera gameCamera;

    /// <summary>
    /// Holds, in order: Cog, the first left aileron, the first rudder, the turbines, and the first
    /// right aileron.
    /// </summary>
    ArrayList pointsToExplode;

    float explosionSize;

    int indiceExplosao;

    TGGameManager gameManager;

    CameraManager cameraManager;

    Transform previousCamParent;
    float previousCamFOV;

    Transform toDesactivate;

	Transform pai;

	TGShadow shadow;
    ShadowManager shadowManager;

	TGEnginesManager engineManager;

	/// <summary>
	/// One snapshot per mesh, at the same index as in meshs, restored by RestoreAirplane.
	/// </summary>
	struct PreviousMeshState {
		public UnityEngine.Rendering.ShadowCastingMode previousCastingMode;
		public int previousLayer;
		public Vector3 previousLocalPosition;
		public Quaternion previousLocalRotation;
	}

	PreviousMeshState[] previousStates;

	Vector3 previousCamLocalPosition;
	Quaternion previousCamLocalRotation;

    public void Initialize() {
        cameraManager = FindObjectOfType<CameraManager> ();

        gameManager = FindObjectOfType<TGGameManager>();

        // The parent must carry a Rigidbody, an AirplaneController and an AircraftInfo, and must
        // have a child named Cog.
        rPai = transform.parent.gameObject.GetComponent<Rigidbody> ();
        meshs = transform.GetComponentsInChildren<MeshRenderer> ();

        explosionPrefab = (GameObject)Resources.Load ("AircraftCreator/CommonItens/Detonator-Insanity");

        AirplaneController aircraftController = rPai.gameObject.GetComponent<AirplaneController>();
        AircraftInfo aircraftInfo = rPai.gameObject.GetComponent<AircraftInfo>();

        TurbineManager[] turbines = rPai.gameObject.GetComponentsInChildren<TurbineManager>();

        pointsToExplode = new ArrayList();

        pointsToExplode.Add(rPai.transform.Find ("Cog").gameObject);
        pointsToExplode.Add(aircraftController.aileronsLeft[0]);
        pointsToExplode.Add(aircraftController.rudders[0]);

        // With more than two turbines only the even indices are added (for four, indices 0 and 2);
        // with two or fewer, all are added.
        for(int i =0; i<turbines.Length; i++) {
            if(turbines.Length>2) {
                if (i % 2 == 0) {
                     pointsToExplode.Add (turbines[i].gameObject);
                }
            }
            else {
                 pointsToExplode.Add (turbines[i].gameObject);
            }
        }
        pointsToExplode.Add(aircraftController.aileronsRight[0]);

        // Explosions are a quarter of the aircraft size; the first point gets 1.5 times that.
        explosionSize = aircraftInfo.aircraftSize / 4f;
    }

	/// <summary>
	/// The chain reschedules itself until isDestroyed is cleared.
	/// </summary>
	void criarExplosao() {
        if(isDestroyed) {
            GameObject explosion = (GameObject)Instantiate(explosionPrefab, Vector3.zero, Quaternion.identity);
		    Detonator detonator = explosion.GetComponent<Detonator> ();
            detonator.size = indiceExplosao == 0 ? explosionSize *1.5f : explosionSize;

		    // The explosion is parented only to take the point's position, then detached so it
		    // does not follow the point.
		    explosion.transform.parent = ((GameObject)pointsToExplode[indiceExplosao]).transform;
		    explosion.transform.localEulerAngles = new Vector3 (Random.Range (0, 360), Random.Range (0, 360), Random.Range (0, 360));
		    explosion.transform.localPosition = Vector3.zero;
		    explosion.transform.parent = null;

            // The index wraps to 0. Points 0, 1 and 2 fire 0.1 s apart, each later point follows 1
            // s after the previous one, and after the last point the cycle restarts in 0.1 s.
            indiceExplosao = indiceExplosao+1 >= pointsToExplode.Count? 0 : indiceExplosao + 1;
            if(indiceExplosao >= 3) {
                Invoke ("criarExplosao", 1.0f);
            }
            else {

                Invoke ("criarExplosao", 0.1f);
            }
        }
	}

    public void DestroyAirplane() {

		Time.timeScale = 1f;

		pai = transform.parent;

        isDestroyed = true;

        cameraManager.setMainCameraToCameraIndex(2);

        gameCamera = FindObjectOfType<GameCamera>();
        // Saved so that RestoreAirplane can put the camera back.
        previousCamLocalPosition = gameCamera.transform.localPosition;
        previousCamLocalRotation = gameCamera.transform.localRotation;

        previousCamParent = gameCamera.transform.parent;
        gameCamera.transform.parent = null;

        previousCamFOV = gameCamera.standartFieldOfView;
        gameCamera.standartFieldOfView = 75;

        // The camera's world rotation is reset, it is raised 25 units, and it is aimed at the
        // model before the model is hidden.
        gameCamera.transform.rotation = Quaternion.Euler (0, 0, 0);
        gameCamera.transform.Translate (0, 25, 0);

        toDesactivate = pai.Find ("_model");

        gameCamera.transform.LookAt (toDesactivate);
        toDesactivate.gameObject.SetActive(false);

		pai.gameObject.GetComponent<TGEnginesManager>().turnEngineOff();

		shadow = FindObjectOfType<TGShadow>();

        if(shadow != null) {
			shadowManager = shadow.GetComponentInChildren<ShadowManager>();

            if(shadowManager != null) {
                shadowManager.desactivateShadow ();
            }
        }

		TGPlaneSoundControl soundController = pai.gameObject.GetComponent<TGPlaneSoundControl>();
        soundController.playExplosionSound();

		engineManager = pai.gameObject.GetComponent<TGEnginesManager>();

		engineManager.isAicraftDestroyed = true;

		int layerAviao = LayerMask.NameToLayer ("Aircraft");

		previousStates = new PreviousMeshState[meshs.Length];
		for(int i=0; i<meshs.Length; i++) {
			previousStates[i] = new PreviousMeshState ();
			previousStates [i].previousCastingMode = meshs [i].shadowCastingMode;
			previousStates [i].previousLayer = meshs [i].gameObject.layer;
			previousStates [i].previousLocalPosition = meshs [i].transform.localPosition;
			previousStates [i].previousLocalRotation = meshs [i].transform.localRotation;
			// Unity fits a new BoxCollider to the mesh bounds; it is then shrunk to a quarter on
			// each axis.
			BoxCollider boxCollider = (BoxCollider)meshs [i].gameObject.AddComponent (typeof(BoxCollider));

			boxCollider.size = new Vector3 (boxCollider.size.x / 4f, boxCollider.size.y / 4f, boxCollider.size.z / 4f);


			Rigidbody rigidBody = (Rigidbody)meshs [i].gameObject.AddComponent (typeof(Rigidbody));
			rigidBody.mass = 100f;
			meshs [i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
			meshs [i].gameObject.layer = layerAviao;

			// Lifts each piece 5 units along its own up axis.
			meshs [i].transform.Translate (0, 5, 0);
		}

		Invoke ("criarExplosao", 0.1f);
		
		// The game-over dialog appears only if the mission was not finished.
		if (!gameManager.airplaneFinishedTheMission) {
			gameManager.gameOverDialog.ShowDialog ();
		}
		
	}

	void LateUpdate() {
        if(isDestroyed) {
		    // Scales the parent velocity by 0.2 on every frame, so 100 becomes 20, then 4.
		    rPai.velocity = new Vector3 (rPai.velocity.x * 0.2f, rPai.velocity.y * 0.2f, rPai.velocity.z * 0.2f);
			if(meshs.Length > 0) {
				// Orbits the middle mesh at 45° per second around a slightly tilted axis.
				gameCamera.transform.RotateAround (meshs [meshs.Length / 2].transform.position, new Vector3 (0.1f, 1f, 0f), 45f * Time.deltaTime);
			}
        }
    }

    /// <summary>
    /// Depends on pai, gameCamera, shadow and previousStates, which DestroyAirplane sets, so it
    /// must follow that call.
    /// </summary>
    public void RestoreAirplane () {

		TGPlaneSoundControl soundController = pai.gameObject.GetComponent<TGPlaneSoundControl>();
        soundController.StopExplosionSound();


        isDestroyed = false;

        gameCamera.transform.parent=previousCamParent;

        gameCamera.standartFieldOfView = previousCamFOV;
        gameCamera.transform.localPosition = previousCamLocalPosition;
        gameCamera.transform.localRotation = previousCamLocalRotation;

        toDesactivate.gameObject.SetActive(true);

		pai.gameObject.GetComponent<TGEnginesManager>().turnEngineOn();


        if (shadow != null && shadowManager != null) {
            shadowManager.ActivateShadow ();
        }

		engineManager.isAicraftDestroyed = false;

		
	
		for(int i=0; i<meshs.Length; i++) {
			Destroy (meshs [i].GetComponent<BoxCollider>());
			Destroy (meshs [i].GetComponent<Rigidbody>());
			meshs [i].shadowCastingMode = previousStates[i].previousCastingMode;
			meshs [i].gameObject.layer = previousStates[i].previousLayer;
			meshs [i].transform.localPosition = previousStates[i].previousLocalPosition;
			meshs [i].transform.localRotation = previousStates[i].previousLocalRotation;

		}
	
	    // This removes every Detonator in the scene, not only the ones this component spawned.
	    foreach(Detonator obj in FindObjectsOfType<Detonator>()) {
            Destroy (obj.gameObject);
        }
		


    }
}
