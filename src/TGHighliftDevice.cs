/*
 * A flap or slat on an action point (TGActionPoint.ShapeModiffier). Each physics step it reads the
 * aircraft's flap angle (TGControlAnimator.flapangle, set from its flaps index) and slat setting
 * (TGInputsManager.slats): change is the angle of attack the flap adds, flapEffect degrees per
 * degree of flap, and slats is how far the slats are out, 0 to 1.
 */
using UnityEngine;

public class TGHighliftDevice : MonoBehaviour {
	/**Angle of attack added per degree of flap**/
	public float flapEffect = 0.5f;
	[HideInInspector]
	public float change;
	[HideInInspector]
	public float slats;

	private TGControlAnimator controlAnimator;
	private TGInputsManager inputs;

	void Start () {
		controlAnimator = GetComponentInParent<TGControlAnimator>();
		inputs = GetComponentInParent<TGInputsManager>();
	}

	void FixedUpdate () {
		change = controlAnimator.flapangle * flapEffect;
		slats = inputs.slats;
	}
}
