/*
 * Polls every 0.2 s for the aircraft, shows one toggle per TGExtra component on it and forwards
 * clicks by index. Clicking an extra that is not locked disables its toggle and starts an unlock
 * poll every 0.5 s. The poll re-enables the toggles of unlocked extras and stops once no extra
 * reports isLocked.
 */
using UnityEngine;

public class HUDExtra : MonoBehaviour {

	public UnityEngine.UI.Toggle[] btnExtra;

	private TGExtra[] extras;
	
	void Start () {
		InvokeRepeating("findAircraft", 0.2f, 0.2f);
	}

	private void findAircraft() {
		TGPlaneControl aircraft = GameObject.FindObjectOfType<TGPlaneControl>();
		if (aircraft != null) {
			extras = aircraft.GetComponents<TGExtra>();

			for (int i = 0; i < extras.Length; i++) {
				btnExtra[i].gameObject.SetActive(true);
			}
			CancelInvoke("findAircraft");
		}
	}

	public void clicked(int indice) {
		if (!extras[indice].isLocked) {
			btnExtra[indice].interactable = false;
			InvokeRepeating("unlock", 0.5f, 0.5f);
		}
		extras[indice].clicked();
	}

	private void unlock() {
		bool todosLock = true;
		for (int i = 0; i < extras.Length; i++) {
			if (!extras[i].isLocked) {
				btnExtra[i].interactable = true;
			} else {
				todosLock = false;
			}
		}
		if (todosLock) {
			CancelInvoke("unlock");
		}
	}
}
