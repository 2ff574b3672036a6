/*
 * Flickers the alpha of the attached material. Every 0.2 s it picks a random target opacity, and
 * each frame it moves the alpha 0.05 toward that target. setEffectColor only stores the RGB
 * values; they reach the material on the next LateUpdate.
 */
using UnityEngine;

public class TGEffectCloudOnCamera : MonoBehaviour {

    Material mat;

    Color matColor;

    int ctd;

    float hasToBe;
    /// <summary>
    /// Seconds since the last target opacity was picked.
    /// </summary>
    float time;
	
	// Update is called once per frame
	void LateUpdate () {
        time += Time.deltaTime;
        if(mat == null) {
            mat = gameObject.GetComponent<MeshRenderer> ().material;
            matColor = mat.color;
        }

        if(time>0.2f) {
            time = 0;
            // The integer Range excludes 255, so the target lies between 127/255 and 254/255.
            hasToBe = Random.Range (127, 255)/255f;
        }

        float opacidade = mat.color.a;
        opacidade = (opacidade < hasToBe) ? opacidade+0.05f:opacidade-0.05f;
        matColor.a = opacidade;
        mat.color = matColor;

        ctd++;
    }

    public void setEffectColor(float r, float g, float b) {
        if(mat == null) { mat = gameObject.GetComponent<MeshRenderer> ().material; matColor = mat.color; }
        matColor.r = r;
        matColor.g = g;
        matColor.b = b;
    }
}
