/*
 * Publishes a static flag, set by clicked, that marks clicks on the GUI.
 */
using UnityEngine;

public class HUDClickArea : MonoBehaviour {

    public static bool clickOnGui = false;

    void Start () {
	
	}
	
	public void clicked(bool status) {
        clickOnGui = status;
    }
}
