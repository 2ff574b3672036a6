/*
 * Static check for whether the player runs on one of the listed mobile platforms.
 */
using UnityEngine;

public class DevicePlatform : MonoBehaviour {

	public static bool IsMobile(){
	
		// Desktop and editor players return false.
		return (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.BlackBerryPlayer ||
				Application.platform == RuntimePlatform.TizenPlayer ||
				Application.platform == RuntimePlatform.WP8Player);
	
	}
	
}
