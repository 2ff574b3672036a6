/*
 * Captures the local position in Start and re-applies its x and z every frame, so only local y can
 * change.
 */
using UnityEngine;

public class TGHoldLocalPosition : MonoBehaviour {

	public Vector3 initPos;
	Vector3 desloc;
	// Use this for initialization
	void Start () {
		initPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		desloc = transform.localPosition;
		desloc.x = initPos.x;
		desloc.z = initPos.z;
		transform.localPosition = desloc;
	}
}
