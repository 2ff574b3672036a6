/*
 * Each physics step sets both rudder extra deflections to 0.3 × aileron, adding 0.3 × elevator on
 * the left and subtracting it on the right. For example, aileron 1 and elevator 0.5 give 0.45 left
 * and 0.15 right.
 */
using UnityEngine;

public class TGRudderWithAileronAndElevator : MonoBehaviour
{

  private AirplaneController airplaneController;

  // Use this for initialization
  void Start()
  {
    airplaneController = GetComponent<AirplaneController>();
  }

  void FixedUpdate()
  {
    airplaneController.rudderLeftPlusDeflection = (airplaneController.axisAileron * 0.3f) + (airplaneController.axisElevator * 0.3f);

    airplaneController.rudderRightPlusDeflection = (airplaneController.axisAileron * 0.3f) + (-airplaneController.axisElevator * 0.3f);
  }

}
