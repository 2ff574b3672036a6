/*
 * Adds a TrailRenderer with the given material and no shadows. Once a TerrainScript exists it
 * unparents itself and clears its rotation, and after that LateUpdate keeps its position at the
 * origin on every frame.
 */
using UnityEngine;

public class TGTrailManager : MonoBehaviour {

	public Material matTrail;

    TerrainScript terrainScript;

	public TGPlaneControl planeControl;

	Vector3 aircraftDesloc;

	void Start () {

		TrailRenderer trail = gameObject.AddComponent <TrailRenderer>();

		trail.material = matTrail;

		trail.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		trail.receiveShadows = false;

		// Polls every 0.5 s and cancels the poll once the terrain is found.
		InvokeRepeating ("findTerrain", 0.5f, 0.5f);

    }

	void findTerrain() {
		terrainScript = FindObjectOfType<TerrainScript> ();

		if(terrainScript!= null) {

			aircraftDesloc = planeControl.transform.localPosition;

			transform.parent = null;

			gameObject.transform.localEulerAngles = Vector3.zero;

			CancelInvoke ("findTerrain");
		}

	}
    
    void LateUpdate() {

		// Until the terrain is found, the object stays parented and keeps its position.
		if(terrainScript ==null) {
			return;
		}

		aircraftDesloc.x = 0;
		aircraftDesloc.y = 0;
		aircraftDesloc.z = 0;

		// Because the object is unparented, this local position is a world position.
		gameObject.transform.localPosition = aircraftDesloc;
	}

}
