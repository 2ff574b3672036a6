/*
 * Shows "v", the app version, the bundle code in parentheses and "Q" with the active quality
 * index, set once at start.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.GetComponent<TextMesh>().text = "v"+PublishSettingsController.publishingPlatform.applicationVersion + " ("+PublishSettingsController.publishingPlatform.bundleCodeVersion+") Q"+QualitySettings.GetQualityLevel().ToString();
	}
	
	
}
