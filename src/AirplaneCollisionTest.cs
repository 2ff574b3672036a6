/*
 * Hit detector on the aircraft's collider parts ("Corpo" and "Cube" under "Collider", and the
 * trigger box on Cog). Touching a solid collider that is not part of this aircraft, such as
 * scenery or terrain, destroys the aircraft. Triggers such as the rings and the finish box do not.
 */
using UnityEngine;

public class AirplaneCollisionTest : MonoBehaviour {
	private TGDestroyAircraft destroyAircraft;

	void Start () {
		destroyAircraft = FindObjectOfType<TGDestroyAircraft>();
	}

	void OnCollisionEnter (Collision collision) {
		Hit(collision.collider);
	}

	void OnTriggerEnter (Collider other) {
		Hit(other);
	}

	private void Hit (Collider other) {
		if (!other.isTrigger && other.transform.root != transform.root && !destroyAircraft.isDestroyed) {
			destroyAircraft.DestroyAirplane();
		}
	}
}
