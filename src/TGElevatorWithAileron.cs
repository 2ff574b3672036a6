using UnityEngine;

public class TGElevatorWithAileron : MonoBehaviour
{
  private AirplaneController airplaneController;

  // Use this for initialization
  void Start()
  {
    airplaneController = GetComponent<AirplaneController>();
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
