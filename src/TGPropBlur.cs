/*
*
* Script responsible for the graphic appearance of the propeller
* 
*/

using UnityEngine;

public class TGPropBlur : MonoBehaviour {
	
	Transform normalProp;
	public Transform blurProp;
	TGPlaneControl planeControl;
	
	/// <summary>
	/// Hides the renderer on blurProp's "graph" child once at startup; blurProp must be assigned
	/// and must have a "graph" child with a Renderer.
	/// </summary>
	void Start(){
		// turn off the image of the Blur propeller, which are the three gray circles that appears propeller motor
		blurProp.Find ("graph").GetComponent<Renderer>().enabled = false;
	}
}
