/*
 * Holds inspector settings for building an aircraft: preset types, engine types, prefabs, a text
 * asset and two flags. It runs in edit mode, but its Update does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AircraftBuilder : MonoBehaviour {

    public enum AircraftPadrao
    {
        Cessna,
        Fighter,
        Jato,
        WW2,
        BIPLANO,
        Comercial,
        CessnaC172,
    }

    public enum EngineType
    {
        /// <summary>
        /// The values are not in declaration order, so a stored number maps by its explicit value:
        /// 4 is Helice3 and 1 is Helice4.
        /// </summary>
        Helice2 = 0,
        Helice3 = 4,
        Helice4 = 1,
        Turbina = 2,
        TurbinaJato = 3,
    }

    public GameObject[] aircraftPadraoPrefabs;

    public bool executar;

    public TextAsset toCreate;

    public bool install = true;

    private void Update() {
       
    }

}
