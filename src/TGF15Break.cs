/*
 * An air brake extra. On multiplies aeroBrake by 4 and aileron maximum deflection by 3, and shows
 * the spoiler on the HUD. Off restores both values and hides it.
 */
using UnityEngine;

public class TGF15Break : TGExtra
{
  private AirplaneController airplane;
  private float firstBreak;

  public override void initExtra()
  {
    this.airplane = this.GetComponent<AirplaneController>();
    // init sets planeControl before calling initExtra, so the base value can be read here.
    this.firstBreak = this.planeControl.aeroBrake;
  }

  public override void Off()
  {
    for (int by = 0; by < lstAilerons.Length; by++)
    {
      lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection;
    }

    this.airplane.setSpoilerHud(false);
    this.planeControl.aeroBrake = this.firstBreak;
  }

  public override void On()
  {
    this.planeControl.aeroBrake = this.firstBreak * 4;
    for (int by = 0; by < lstAilerons.Length; by++)
    {
      lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection * 3;
    }
    this.airplane.setSpoilerHud(true);
  }
}
