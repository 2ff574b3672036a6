/*
 * Holds animation references and timing fields, but its only code stops the attached Animation at
 * start, so an Animation component must exist on the same object.
 */
using UnityEngine;

public class TGPlaneAnimation : MonoBehaviour {

	public Animation aileronAnimation;
	public Animation rudderAnimation;
	public Animation elevatorAnimation;
	public Animation flapsAnimation;
	public Animation gearAnimation;
	public TGPlaneControl planeControl;
	public float gearTime;
	public float[] flapsPos;
	public int flapInt;
	public float FlapTime;
	
	void Start(){
		GetComponent<Animation>().Stop();
	}
}
