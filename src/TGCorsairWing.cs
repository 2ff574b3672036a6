using UnityEngine;

public class TGCorsairWing : TGExtra
{
  private Transform centerOfGravity;

  public override void initExtra()
  {
    // On deactivates the _aerodynamics child, and Off reactivates it.
    this.centerOfGravity = this.gameObject.transform.FindChild("_aerodynamics");
  }

  public override void Off()
  {
    this.centerOfGravity.gameObject.SetActive(true);
  }
  public override void On()
  {
    this.centerOfGravity.gameObject.SetActive(false);
  }
}
