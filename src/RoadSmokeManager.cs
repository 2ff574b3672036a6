/*
 * Destroys its own GameObject timeToDestroy seconds, 3 by default, after Start.
 */
using UnityEngine;

public class RoadSmokeManager : MonoBehaviour {

	public float timeToDestroy=3;
	// Use this for initialization
	void Start () {
		
		Invoke("destruir",timeToDestroy);
	}
	
	void destruir(){
		
		Destroy(gameObject);
		
	}
}
