using UnityEngine;

/// <summary>
/// Copies the target's world position and rotation each frame; it does nothing while objeto is
/// null.
/// </summary>
public class ColiderFollowAircraft : MonoBehaviour {
    public GameObject objeto;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (objeto != null) {
            transform.position = objeto.transform.position;
            transform.rotation = objeto.transform.rotation;
        }
	}
}
