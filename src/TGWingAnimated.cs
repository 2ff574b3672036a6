/*
 * An extra that, when on, sets planeControl.dragOnMachSpeed to 0.2 and aileron maximum deflection
 * to 30% of its start value. Off sets dragOnMachSpeed to 1 and restores the deflection.
 */
using UnityEngine;

public class TGWingAnimated : TGExtra
{
	public override void initExtra ()
	{
		
	}
	
	public override void Off ()
	{
		this.planeControl.dragOnMachSpeed = 1;
		
		
		for(int by = 0; by < lstAilerons.Length; by++){
			lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection;
		}
	}
	
	public override void On()
	{
		this.planeControl.dragOnMachSpeed = 0.2f;
		for(int by = 0; by < lstAilerons.Length; by++){
			lstAilerons[by].GetComponent<TGControlSurface>().maxDeflection = firstDeflection * 0.3f;
		}
	}
}
