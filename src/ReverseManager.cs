/*
 * Plays the thrust reverser animation and fades its sound when the requested reverser state
 * changes. setReverseStatus records the request and calls animateReverse, which toggles the shown
 * state, plays the clip forward or backward and blocks further toggles until Unblock fires. While
 * the shown and requested states differ, animateReverse retries every 0.1 s, so a request made
 * during an animation is applied after it ends.
 */
using UnityEngine;
public class ReverseManager : MonoBehaviour {

    public AudioSource reverseSound;

	private bool changeState;
	private bool animating;

	public AirplaneController aircraftController;

	private Animation animAircraft;
	
	private bool reverseOn;
	private bool reverseStatus;

	public string animationName;
	public float speed = 0.1f;

	void Start () {

		aircraftController = GetComponent<AirplaneController>();
		animAircraft = gameObject.GetComponentInChildren<Animation>();

		reverseOn = false;
		reverseStatus = reverseOn;
    }

    void animateReverse() {

		if(!animating || (changeState && !animating)){
			
			reverseOn = !reverseOn;
			changeState = false;

			if (!reverseOn) {	
				animAircraft[animationName].normalizedTime = 1;
				animAircraft[animationName].speed = -speed;	

				InvokeRepeating("fadeOutAudio",0.05f,0.05f);

			} else {
				animAircraft[animationName].normalizedTime = 0;
				animAircraft[animationName].speed = speed;

				InvokeRepeating("fadeInAudio",0.05f,0.05f);
			}

			animating = true;
			animAircraft.Play(animationName);

			// Waits for the clip's length scaled by speed: a 1 s clip at speed 0.1 unblocks after
			// 10 s.
			Invoke("Unblock", animAircraft[animationName].length / speed);
		}else{
			changeState = false;
		}

		if (reverseOn != reverseStatus){
			Invoke("animateReverse",0.1f);
		}
    }

	/// <summary>
	/// Adds 0.05 per 0.05 s and reaches full volume in about 1 s; fadeOutAudio takes about 2 s at
	/// 0.025 per tick.
	/// </summary>
	public void fadeInAudio(){
		if(!reverseSound.isPlaying){
			reverseSound.Play();
			reverseSound.volume = 0;
		}

		reverseSound.volume += 0.05f;

		if(reverseSound.volume >= 1){
			reverseSound.volume = 1;
			
			CancelInvoke("fadeInAudio");
		}
	}

	public void fadeOutAudio(){

		if(reverseSound.isPlaying){
			reverseSound.volume -= 0.025f;
			
			if(reverseSound.volume <= 0){
				reverseSound.volume = 0;

				CancelInvoke("fadeOutAudio");
			}
		}
	}

	public void setReverseStatus(bool isOn){
		
		if (reverseStatus != isOn){
			reverseStatus = isOn;
			animateReverse();
		}
	}

	public void Unblock () {

		animating = false;
		
	}

}
