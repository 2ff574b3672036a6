/*
 * Courses component to be used in TGCurvesManager
 * */
using UnityEngine;

/// <summary>
/// Holds a single AnimationCurve as a component and has no behaviour.
/// </summary>
public class TGCurves : MonoBehaviour {
	/**Curve**/
	public AnimationCurve Curve;
}
