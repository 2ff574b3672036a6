/*
 * Exposes one Light field and has no behaviour of its own.
 */
using UnityEngine;

public class TGCockpitLight : MonoBehaviour {
	public Light light;
}
