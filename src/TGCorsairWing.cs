/*
 * An extra that hides the _aerodynamics child when switched on and shows it again when switched
 * off.
 */
using UnityEngine;

public class TGCorsairWing : TGExtra
{
  private Transform aerodynamics;

  public override void initExtra()
  {
    this.aerodynamics = this.gameObject.transform.FindChild("_aerodynamics");
  }

  public override void Off()
  {
    this.aerodynamics.gameObject.SetActive(true);
  }
  public override void On()
  {
    this.aerodynamics.gameObject.SetActive(false);
  }
}
