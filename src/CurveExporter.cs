/*
 * Holds an array of animation curves set in the Unity inspector.
 */
using UnityEngine;

public class CurveExporter : MonoBehaviour
{
    #region Public Fields

    public AnimationCurve[] curves;

    #endregion
}
