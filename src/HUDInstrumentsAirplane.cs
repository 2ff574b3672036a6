/*
 * Waits for the player aircraft, then builds a row of three cockpit instruments inside this
 * RectTransform and lets callers hide or show them. Start polls findAircraft every 0.05 s. Once a
 * TGPlaneControl exists, findAircraft picks three prefabs from Resources by the aircraft's
 * cockpitType, then parents, scales and places them, and stops polling. move records whether the
 * instruments should be hidden and applies it at once, or through RemoveOnDelay 0.2 s later if the
 * row is not built yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDInstrumentsAirplane : MonoBehaviour {

	private RectTransform instrument0;
	private RectTransform instrument1;
	private RectTransform instrument2;
	
	private RectTransform myRect;
	private TGPlaneControl planeControl;
	private Vector3 desloc0,desloc1,desloc2;
  
	/// <summary>
	/// True means hidden. Both move and the delayed RemoveOnDelay read it, so the latest move call
	/// decides.
	/// </summary>
	private bool instrumentsUp;
  /// <summary>
  /// Set to the panel width once the row is built.
  /// </summary>
  public float deslocX;

  void Start () {
    InvokeRepeating("findAircraft", 0.05f, 0.05f);
  }

  void findAircraft() {
    planeControl = FindObjectOfType<TGPlaneControl>();

    if (planeControl != null) {
      myRect = GetComponent<RectTransform>();
        	
			AircraftInfo info = planeControl.GetComponent<AircraftInfo> ();

			GameObject itemPrefab0 = null;
			GameObject itemPrefab1 = null;
			GameObject itemPrefab2 = null;
			// Airbus and Boeing cockpits get their own sets; every other cockpit type falls back
			// to the CSA speed, altimeter and inclinometer set.
			if (info.cockpitType == JoystickCockpit.JOYSTICK_AIRBUS) {
				itemPrefab0 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/LEARJET_ALT_SPEED") );
				itemPrefab1 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/LEARJET_GPS_ENGINE") );
				itemPrefab2 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_COMPASS") );
			} else if (info.cockpitType == JoystickCockpit.JOYSTICK_BOEING) {
				itemPrefab0 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_ALT_SPEED") );
				itemPrefab1 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_COMPASS") );
				itemPrefab2 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/BOEING_ENGINE") );
			} else {
				itemPrefab0 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_SPEED") );
				itemPrefab1 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_ALTIMETER") );
				itemPrefab2 = Instantiate( (GameObject)Resources.Load("AircraftCreator/CommonItens/CSA_INC") );
			}
			instrument0 =  itemPrefab0.GetComponent<RectTransform>();
			instrument1 =  itemPrefab1.GetComponent<RectTransform>();
			instrument2 =  itemPrefab2.GetComponent<RectTransform>();

			float painelWidth = myRect.rect.width;
			float middleX = painelWidth / 2f;
			float tam0 = instrument0.rect.width;
			float tam1 = instrument1.rect.width;
			float tam2 = instrument2.rect.width;

			// Spacing is the widest of the three instruments times 1.6, measured from the centre
			// one. Example: panel width 800 and widths 100, 120 and 90 give maxWidth 192 and x
			// positions 208, 400 and 592.
			float maxWidth = tam0 > tam1 ? tam0:tam1;
			maxWidth = maxWidth > tam2 ? maxWidth:tam2;
			maxWidth *= 1.6f; //margem entre os painel

			instrument0.transform.SetParent(this.gameObject.transform);
			instrument1.transform.SetParent(this.gameObject.transform);
			instrument2.transform.SetParent(this.gameObject.transform);
        	
			float escala = 1.5f;
			instrument0.localScale = new Vector3(escala,escala,escala);
			instrument1.localScale = new Vector3(escala,escala,escala);
			instrument2.localScale = new Vector3(escala,escala,escala);
    	
			float deslocy = 0;
			// A y pivot of 0 puts each instrument's bottom edge at deslocy, so the row lines up
			// along its base whatever the heights.
			instrument0.pivot = new Vector2(instrument0.pivot.x,0);
			instrument1.pivot = new Vector2(instrument1.pivot.x,0);
			instrument2.pivot = new Vector2(instrument2.pivot.x,0);
				
			instrument0.localPosition = new Vector3(middleX-maxWidth,deslocy,0);
			instrument1.localPosition = new Vector3(middleX, deslocy,0);
			instrument2.localPosition = new Vector3(middleX+maxWidth, deslocy,instrument2.localPosition.z);
			
			deslocX = painelWidth;
			
      // Polling stops only after a successful build; until then the repeating call keeps
      // searching.
      CancelInvoke("findAircraft");
    }
  }

  public void RemoveOnDelay () {
		// Nothing to toggle if findAircraft has not built the row yet.
		if (instrument0 == null) {
			return;
		}
    instrument0.gameObject.SetActive(!instrumentsUp);
    instrument1.gameObject.SetActive(!instrumentsUp);
    instrument2.gameObject.SetActive(!instrumentsUp);
  }

  public void move(bool up) {
    // Passenger and cockpit cameras ignore the request entirely, leaving instrumentsUp unchanged.
    if(GameCamera.isCameraPassanger) return;
    if (GameCamera.isCameraCockpit) return;

    instrumentsUp = up;
    // The state is stored first so that the single delayed retry applies the most recent request.
    if (instrument0 == null) { 
      Invoke("RemoveOnDelay", 0.2f);
      return;
    }
    instrument0.gameObject.SetActive(!instrumentsUp);
    instrument1.gameObject.SetActive(!instrumentsUp);
    instrument2.gameObject.SetActive(!instrumentsUp);
  }
  
  
}
