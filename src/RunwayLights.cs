/*
 * Lays the runway edge lights along the origin and the destination runways: a pair every
 * lightsDistance from one threshold's middle to the other's, runwayWidth apart, each a child of
 * its runway, so it moves with the terrain. A runway is the parent of its threshold objects; the
 * destination may be null or on the same runway as the origin.
 */
using UnityEngine;

public class RunwayLights : MonoBehaviour {
	public GameObject lightPrefab;
	public float lightsDistance = 60;
	public float runwayWidth = 45;

	public void CreateRunwayLights(GameObject origin, GameObject destination){
		if(origin != null){
			LayLights(origin.transform.parent);
		}
		if(destination != null && (origin == null || destination.transform.parent != origin.transform.parent)){
			LayLights(destination.transform.parent);
		}
	}

	private void LayLights(Transform runway){
		GameObject start = null;
		GameObject end = null;
		for(int i = 0; i < runway.childCount; i++){
			if(runway.GetChild(i).name.Contains("Threshold")){
				if(start == null){
					start = runway.GetChild(i).gameObject;
				}else if(end == null){
					end = runway.GetChild(i).gameObject;
				}
			}
		}
		Vector3 a = Util.GetQuadMiddle(start);
		Vector3 b = Util.GetQuadMiddle(end);
		Vector3 side = Vector3.Cross(Vector3.up, b - a).normalized * (runwayWidth / 2);
		int count = (int)(Vector3.Distance(a, b) / lightsDistance);
		for(int i = 0; i <= count; i++){
			Vector3 position = Vector3.MoveTowards(a, b, i * lightsDistance);
			PlaceLight(runway, position + side);
			PlaceLight(runway, position - side);
		}
	}

	private void PlaceLight(Transform runway, Vector3 position){
		GameObject light = Instantiate(lightPrefab, position, Quaternion.identity) as GameObject;
		light.transform.parent = runway;
	}
}
