/*
 * Scales two particle emitters' lifetime with engine power. Start records each emitter's initial
 * minEnergy as the idle floor, so updateJetEngine relies on Start having run; it then interpolates
 * from that floor toward fixed maxima, or zeroes both emitters when the engine is off.
 */
using UnityEngine;

public class JetEngineManager : MonoBehaviour {

	public ParticleEmitter emitterFire;
	public ParticleEmitter emitterCircle;
	
	private float minFire;
	private float minCircle;
	
	private float maxFire = 3f;
	private float maxCircle = 0.5f;

	// Use this for initialization
	void Start () {
		
		minFire = emitterFire.minEnergy;
		minCircle = emitterCircle.minEnergy;
		
		
	}
	
	//updates turbine size and burner flame based on throttle and turbineOn state
	public void updateJetEngine(float power, bool isOn){
		
		// With minFire 1 and power 0.5: 0.5 * (3 - 1) = 1, then 1 + 1 gives 2.
		float fireEnergy = power*(maxFire-minFire);
		float circleEnergy = power*(maxCircle-minCircle);
		
		fireEnergy = isOn? minFire+fireEnergy : 0;
		circleEnergy = isOn? minCircle+circleEnergy : 0;
		
		emitterFire.minEnergy = fireEnergy;
		emitterFire.maxEnergy = fireEnergy;
		
		emitterCircle.minEnergy = circleEnergy;
		emitterCircle.maxEnergy = circleEnergy;
		
	}
}
