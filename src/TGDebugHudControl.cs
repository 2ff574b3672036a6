/*
 * Stores a show flag, an area size and a control size as inspector data.
 */
using UnityEngine;


public class TGDebugHudControl : MonoBehaviour {
	public bool show;
	public Vector2 areaSize;
	public int controlsSize;
}
