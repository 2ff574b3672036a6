/*
 * Each startEngine call adds torque to a TGSimpleEngine equal to speed times frame time. Once the
 * engine's rpm exceeds starterRpm, the subtraction cancels the addition, so the net change is
 * zero.
 */
using UnityEngine;

public class TGEngineStarter : MonoBehaviour {
public float starterRpm;
public float speed;
	private float curTorque;
	// Use this for initialization
	void Start () {
	}
	
	public void startEngine(TGSimpleEngine engine){
		if (engine.rpm > starterRpm) {
			engine.addedTorque -= speed * Time.deltaTime;
		}
		engine.addedTorque += speed * Time.deltaTime;
	}
}
