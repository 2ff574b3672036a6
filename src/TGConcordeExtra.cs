/*
 * An extra whose setup, on and off steps do nothing.
 */
using UnityEngine;

public class TGConcordeExtra : TGExtra
{
  public override void initExtra()
  {

  }

  public override void Off()
  {
    
  }
  public override void On()
  {
    
  }
}
