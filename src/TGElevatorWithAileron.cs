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
    // Aileron input adds to one side's elevator. The other side keeps its previous value.
    if (airplaneController.axisAileron != 0)
    {
      if (airplaneController.axisAileron > 0)
      {
        airplaneController.elevatorRightPlusDeflection = airplaneController.axisAileron;
      }
      else
      {
        airplaneController.elevatorLeftPlusDeflection = -airplaneController.axisAileron;
      }
    }
  }

}
