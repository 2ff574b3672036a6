/*
 * Rotates the control-surface and flap transforms every frame so they follow the stick axes in
 * AirplaneController and the slat value in TGInputsManager. Start caches those sibling components
 * and schedules updateFlapIndex to run every 0.2 s. Update turns releases of the Q and W keys into
 * a target detent, flapToBe, and the repeating call walks flapsIndex one detent toward it, so the
 * flaps move in timed steps instead of jumping. Only local Euler angles are written here; no
 * forces are applied.
 */
using UnityEngine;

public class TGControlAnimator : MonoBehaviour {
	public TGControlSurface[] rightAilerons;
	public TGControlSurface[] leftAilerons;
	public TGControlSurface[] elevators;
	public TGControlSurface[] rudders;
	public TGControlSurface[] slats;
	public TGControlSurface[] sweptWings;
	public float initialSwept;
	
	public Transform[] flaps;
	public float[] flapangles;
	[HideInInspector]
	public int flapsIndex;

	[HideInInspector]
	public TGInputsManager inputs;
	[HideInInspector]
	public AirplaneController airplaneController;
	[HideInInspector]
	public TGPlaneControl planeControl;
	public float flapangle;
	private Vector3 desloc;


	public int flapToBe;
	
	
	public void Start(){
		inputs = GetComponent<TGInputsManager> ();
		airplaneController = GetComponent<AirplaneController> ();
		planeControl = GetComponent<TGPlaneControl> ();
	
		for (int i =0 ; i< flaps.Length ; i++){
			desloc = flaps[i].localEulerAngles;
			desloc.x = 0.5f;
			flaps[i].localEulerAngles = desloc;
		}
		// The method is invoked by its name as a string, so renaming updateFlapIndex stops flap
		// movement without any compile error.
		InvokeRepeating ("updateFlapIndex",0.2f,0.2f);
	}

	void updateFlapIndex(){
		// Moves flapsIndex one step toward flapToBe on each call. With flapsIndex 0 and flapToBe
		// 3, it reaches 3 after three calls, which is 0.6 s.
		flapsIndex = flapToBe > flapsIndex ? flapsIndex + 1 : flapToBe < flapsIndex ? flapsIndex - 1 : flapsIndex;
	}

	private void Update(){
		if(Input.GetKeyUp("q")){
			// Q raises the target up to the last entry of flapangles, and W lowers it down to
			// zero. GetKeyUp fires once per key release.
			if(flapToBe < flapangles.Length-1) flapToBe ++;
		}
		
		if(Input.GetKeyUp("w")){
			if(flapToBe > 0) flapToBe --;
		}

		
		foreach(TGControlSurface surface in rightAilerons){
			// Nothing is written when the axis is exactly zero, so the surface keeps its last
			// deflection. Lerp clamps its t value, so an axis beyond ±1 still gives maxDeflection.
			if(airplaneController.axisAileron > 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,surface.maxDeflection, Mathf.Abs(airplaneController.axisAileron));
				surface.obj.localEulerAngles = desloc;
			}
			if(airplaneController.axisAileron  < 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,-surface.maxDeflection, Mathf.Abs(airplaneController.axisAileron));
				surface.obj.localEulerAngles = desloc;
			}
		}
		
		foreach(TGControlSurface surface in leftAilerons){
			if(airplaneController.axisAileron > 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,-surface.maxDeflection, Mathf.Abs(airplaneController.axisAileron));
				surface.obj.localEulerAngles = desloc;
			}
			if(airplaneController.axisAileron  < 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,surface.maxDeflection, Mathf.Abs(airplaneController.axisAileron));
				surface.obj.localEulerAngles = desloc;
			}
		}
		
		foreach(TGControlSurface surface in elevators){
			if(airplaneController.axisElevator > 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,surface.maxDeflection, Mathf.Abs(airplaneController.axisElevator));
				surface.obj.localEulerAngles = desloc;
			}
			if(airplaneController.axisElevator < 0){
				desloc = surface.obj.localEulerAngles;
				desloc.x = Mathf.Lerp(0,-surface.maxDeflection, Mathf.Abs(airplaneController.axisElevator));
				surface.obj.localEulerAngles = desloc;
			}
		}
		
		foreach(TGControlSurface surface in rudders){
			desloc = surface.obj.localEulerAngles;
			// Maps axisRudder from -0.5..0.5 onto +maxDeflection..-maxDeflection. An axis of 0
			// gives 0, an axis of 0.5 gives -maxDeflection, and values past ±0.5 are clamped.
			desloc.y = Mathf.Lerp(surface.maxDeflection,-surface.maxDeflection,0.5f +airplaneController.axisRudder);
			surface.obj.localEulerAngles = desloc;
		}
		
		foreach(TGControlSurface surface in slats){
			desloc = surface.obj.localEulerAngles;
			desloc.x = Mathf.Lerp(0,surface.maxDeflection,inputs.slats);
			surface.obj.localEulerAngles = desloc;
		}

		// Keeps the index within flapangles. flapangles must have at least one entry, or the read
		// below fails.
		flapsIndex = (flapsIndex >= flapangles.Length) ? flapangles.Length-1 : flapsIndex;
		flapangle = flapangles[flapsIndex];
		for (int i =0 ; i< flaps.Length ; i++){
			desloc = flaps[i].localEulerAngles;
			desloc.x = flapangle * -1;
			flaps[i].localEulerAngles = desloc;
		}
		
	}
	
}
