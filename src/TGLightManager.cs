/*
 * Once a HUDBotoes exists, pushes the passenger and landing light states as 0 or 1 shader floats
 * every 0.5 s. The aircraft material receives both values, and the two cabin materials receive the
 * passenger value. The toggles apply their change at once.
 */
using UnityEngine;

public class TGLightManager : MonoBehaviour {

    public Material materialAviao;

    public GameObject cabine, cabineLow;

    Material matCabine, matCabineLow;

    HUDBotoes hudBotoes;

    TGPlaneControl planeControl;

    bool landingLights = true;
    bool passengerLights = true;
    

    void Start() {
        InvokeRepeating ("findSkydome", 0.1f, 1f);
    }

    /// <summary>
    /// Retries every second until a HUDBotoes is found; only its presence is checked.
    /// </summary>
    void findSkydome() {
        hudBotoes = FindObjectOfType<HUDBotoes>();

        if(hudBotoes!=null) {
            CancelInvoke ("findSkydome");
            InvokeRepeating ("updateAirplaneLights", 0.1f, 0.5f);
        }
    }

    public void updateAirplaneLights() {
        float passengerLightsValue = passengerLights ? 1: 0;

        // materialAviao is an assigned Material, so SetFloat changes it for every renderer that
        // shares it.
        materialAviao.SetFloat ("_Lights", passengerLightsValue);

        float landingLightsValue = landingLights ? 1 : 0;

        materialAviao.SetFloat ("_LandingLight", landingLightsValue);

        if(matCabine == null) {
            // Fetched lazily; renderer.material returns this renderer's own instance.
            MeshRenderer mesh = cabine.GetComponent<MeshRenderer> ();
            if (mesh != null) {
                matCabine = mesh.material;
            }
        }

		if(matCabineLow == null) {
            MeshRenderer mesh = cabineLow.GetComponent<MeshRenderer>();
            if (mesh != null) {
                matCabineLow = mesh.material;
            }
        }

        if (matCabine != null) { 
            matCabine.SetFloat ("_Lights", passengerLightsValue);
        }

        if (matCabineLow != null) { 
            matCabineLow.SetFloat ("_Lights", passengerLightsValue);
        }
    }

    public void turnLandingLights(bool state) {
        landingLights = state;
        updateAirplaneLights ();
    }

    public void turnPassangerLights(bool state) {
        passengerLights = state;
        updateAirplaneLights ();
    }

}
