/*
 * At start, scales the aircraft's size and the orbit camera distance by 1.4. Each physics step,
 * aileron input is mixed into the elevators, so rolling adds deflection to one side's elevator.
 */
using UnityEngine;

public class TGConcorde : MonoBehaviour
{

  private AirplaneController airplaneController;
  // Use this for initialization
  void Start()
  {
    airplaneController = GetComponent<AirplaneController>();
    AircraftInfo info = this.GetComponent<AircraftInfo>();
    info.aircraftSize = info.aircraftSize * 1.4f;
    TGMouseOrbit orbit = FindObjectOfType<TGMouseOrbit>();
    // Needs a TGMouseOrbit in the scene. Its distance is scaled once, so 25 becomes 35.
    orbit.distance = orbit.distance * 1.4f;
  }

  void FixedUpdate()
  {
    // Aileron input adds to one side's elevator. The other side's goes back to zero.
    if (airplaneController.axisAileron != 0)
    {
      if (airplaneController.axisAileron > 0)
      {
        airplaneController.elevatorRightPlusDeflection = airplaneController.axisAileron;
        airplaneController.elevatorLeftPlusDeflection = 0;
      }
      else
      {
        airplaneController.elevatorLeftPlusDeflection = -airplaneController.axisAileron;
        airplaneController.elevatorRightPlusDeflection = 0;
      }
    }
  }

}
