/*
 * Sets the canvas reference resolution to 2560 by 1536 on Awake and keeps a static outside-UI
 * click flag that clicked sets and parouClick clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDClickManager : MonoBehaviour {

    public static bool clickOutsideUI = false;

	void Awake () {
        CanvasScaler canvas = GetComponent<CanvasScaler>();
        canvas.referenceResolution = new Vector2(2560, 1536);
	}
	
	public void clicked () {
        clickOutsideUI = true;
    }

    public void parouClick()
    {
        clickOutsideUI = false;
    }
}
