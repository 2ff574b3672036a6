/*
 * Responsible for implmentar the curves acting in the Force action points
 * */
using UnityEngine;

/// <summary>
/// Only stores references to TGCurves components and evaluates none of them.
/// </summary>
public class TGCurvesManager : MonoBehaviour {
	/**Array of curves**/
    public TGCurves[] curves;
}
