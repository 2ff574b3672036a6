/*
 * The on-screen stick. A press (touch or mouse) that starts within radius of this object's screen
 * position grabs it; while held, the stick knob follows the press, kept within radius, and JoyX and
 * JoyY publish its deflection, -1 to 1 (right and up are positive). Letting go centres it.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	public static float JoyX;
	public static float JoyY;

	/**Knob moved with the stick**/
	public Transform stick;
	/**Full deflection, in pixels**/
	public float radius = 100;

	private bool held;

	void Update () {
		Vector2 center = transform.position;
		bool pressed = Input.GetMouseButton(0);
		Vector2 pointer = Input.mousePosition;
		foreach (Touch t in Input.touches) {
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && (held || Vector2.Distance(t.position, center) <= radius)) {
				pressed = true;
				pointer = t.position;
				break;
			}
		}

		if (!pressed) {
			held = false;
		} else if (!held) {
			held = Vector2.Distance(pointer, center) <= radius;
		}

		Vector2 offset = held ? Vector2.ClampMagnitude(pointer - center, radius) : Vector2.zero;
		JoyX = offset.x / radius;
		JoyY = offset.y / radius;
		stick.position = center + offset;
	}
}
