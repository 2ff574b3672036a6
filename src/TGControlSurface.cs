/*
 *Implements an aileron
 * */


using UnityEngine;

/// <summary>
/// Pairs the transform that TGControlAnimator rotates with its maximum deflection in degrees.
/// </summary>
public class TGControlSurface : MonoBehaviour {
	public Transform obj;
	public float maxDeflection;
}
