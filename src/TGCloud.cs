/*
 * Trigger handler on each spawned cloud. Entering shows the shared camera cloud effect and leaving
 * hides it. While a collider stays inside, ShadowManager.altitudeShadow is set just above the
 * cloud if the collider is higher than the cloud, and 0 if it is not.
 */
using UnityEngine;

public class TGCloud : MonoBehaviour {

    [HideInInspector]
    public TGEffectCloudOnCamera effectOnCamera;

	void OnTriggerEnter(Collider other) {
        effectOnCamera.gameObject.SetActive (true);
	}

	void OnTriggerExit(Collider other) {
        effectOnCamera.gameObject.SetActive (false);
        ShadowManager.altitudeShadow = 0;
	}

    void OnTriggerStay(Collider other){
        if (other.transform.position.y > transform.position.y) {
			ShadowManager.altitudeShadow = gameObject.transform.position.y + 0.5f;
        }
        else {
			ShadowManager.altitudeShadow = 0;
        }
    }
}
