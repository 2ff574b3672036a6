/*
 * Plays a random clip from lstClip on the attached AudioSource two seconds after start, then again
 * after each randomized delay.
 */
using UnityEngine;

public class ATCManager : MonoBehaviour {
	public AudioClip[] lstClip;
	public float invokeTime = 20.0f;
	public float randomTime = 10.0f;
	// Use this for initialization
	void Start () {
		Invoke ("playAudio", 2.0f);
	}

	private void playAudio () {
		// An unset or empty list ends the loop, because no further call gets scheduled.
		if (lstClip == null || lstClip.Length <= 0) {
			return;
		}
		int rdm = Random.Range (0, lstClip.Length);
		GetComponent<AudioSource> ().clip = lstClip [rdm];
		GetComponent<AudioSource> ().Play ();
		Invoke ("playAudio", invokeTime + Random.Range(0.0f, randomTime));
	}
}
