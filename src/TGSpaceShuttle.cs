/*
 * Replaces TGWingAnimated's behaviour with aileron scaling alone. On sets maximum deflection to
 * 0.8 of its start value, and off restores it.
 */
using UnityEngine;


public class TGSpaceShuttle : TGWingAnimated {
  
  public override void Off(){
    for(int by = 0; by < lstAilerons.Length; by++){
      lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection;
    }
  }
  public override void On(){
    for(int by = 0; by < lstAilerons.Length; by++){
      lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection * 0.8f;
    }
  }
}
