/*
 * Sets the attached Image fully opaque, waits one second, then fades it out and destroys its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TGFadeOut : MonoBehaviour {
	private Image imagem;
	private Color color;
	private bool execute;
	// Use this for initialization
	void Start () {
		imagem = GetComponent<Image> ();
		color = imagem.color;
		color.a = 1.0f;
		imagem.color = color;
		Invoke ("setExecute", 1.0f);
	}

	private void setExecute () {
		execute = true;
	}

	// Update is called once per frame
	void Update () {
		if (!execute) {
			return;
		}
		// Alpha drops by 0.008 each frame, so going from 1 to 0 takes 125 frames, about two
		// seconds at 60 fps.
		color.a -= 0.008f;
		imagem.color = color;
		if (color.a <= 0.0f) {
			Destroy (gameObject);
		}
	}
}
