/*
 * Scales one jet flame particle system every frame from the spool rate of an engine, which it
 * reads by engineIndex from the TGEnginesManager on the root object.
 */
using UnityEngine;

public class TGjetFlames : MonoBehaviour {
public int engineIndex;
	private float engineRate;
	private TGEnginesManager enginesManager;
public ParticleSystem particle;
public AnimationCurve emitCurve;
	void Start () {
		enginesManager = transform.root.GetComponent<TGEnginesManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// rate runs 0..100, so engineRate is 0..1. At rate 50, emission is 15 particles per
		// second.
		engineRate = enginesManager.engines[engineIndex].rate/100;
		particle.startLifetime = 0.02f + emitCurve.Evaluate(engineRate);
		particle.emissionRate = 30* engineRate;
	}
}
