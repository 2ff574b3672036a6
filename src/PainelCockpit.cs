/*
 * Panels are disabled below quality level 2, and a component disabled in Awake never gets Start
 * called.
 */
using UnityEngine;
public class PainelCockpit : MonoBehaviour {

    public GameObject aircraft;
    public bool isOnCockpit;

	void Awake () {

		if(QualitySettings.GetQualityLevel() < 2){
			this.enabled = false;

			return;
		}
    }
}
