/*
 * On Start, instantiates prefabToInstall, places it at the world origin and logs an error each
 * time.
 */
using UnityEngine;

public class DebugSceneScript : MonoBehaviour {

	// Use this for initialization
    public GameObject prefabToInstall;

    void Start () {
        GameObject prefab = Instantiate(prefabToInstall) as GameObject;
        Debug.LogError("esse script está errado e não deveria existir mais.");
        prefab.transform.position = new Vector3(0, 0, 0);
        
	}
	

}
