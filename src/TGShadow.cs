/*
 * On Start, switches the sky's sun light to no shadows when shadow distance is 0; otherwise it
 * sets hard shadows and destroys its own object.
 */
using UnityEngine;

public class TGShadow : MonoBehaviour {

	void Start() {
        TOD_Sky dayNight = FindObjectOfType<TOD_Sky>();
        Light sunLight = dayNight.GetComponentInChildren<Light>();

        if( QualitySettings.shadowDistance == 0f )
            sunLight.shadows = LightShadows.None;
        else {
            sunLight.shadows = LightShadows.Hard;
            DestroyImmediate(gameObject);
        }


	}
}
