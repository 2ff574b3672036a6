/*
 * Connects the on-screen throttle slider to the aircraft. Start polls findAircraft every 0.2 s
 * and, for the first few sessions counted in PlayerPrefs, runs a tutorial that animates a faded
 * copy of phantomTuto. Once the aircraft is found, the number of TurbineManager children chooses
 * 1, 2 or 4 lever graphics and their offsets. updateThrottle then runs every 0.1 s: it redraws the
 * levers, switches reverse thrust, and writes the throttle to AirplaneController, scaled by the
 * share of engines running. The first push above 0.1 ends the throttle tutorial and may start the
 * gyro tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDThrottle : MonoBehaviour {
  public AirplaneController airplaneController;
  public Sprite throttle1, throttle2, throttle4;
  public Sprite lever1, lever2, lever4;
  public Image[] barLever1;
  public Image[] barLever2;
  public Image[] barLever4;
  public Image lever;
  public Image throttleBkg;
  public Slider slider;

  private TGPlaneControl aircraft;
  private TurbineManager[] turbines;
  private Vector3[] leversFirstPosition;
	private Vector3 desloc;
	private float[] valores;
	public HUDEngine engineHud;
	private ReverseManager reverseManager;
	private AircraftInfo info;
	[HideInInspector]
	public bool isAutoPilot;
	[HideInInspector]
	public float throttlePosition;
	public GameObject phantomTuto;
  public GameObject gyroTuto;
  private RectTransform gyroTutoRectTransform;
  public Sprite GyroImagePC;
	[HideInInspector]
	public GameObject newPhantom;
	private bool onetime;
	private bool stateanim;
	private RectTransform newPhantomRect;

  void Start () {
    

    InvokeRepeating("findAircraft", 0.2f, 0.2f);


     // Tutorial raises the stored counter on each Start, so the tutorial shows while it is below
     // 5.
     if(PlayerPrefs.GetInt("Tutorial") < 5)
    {
      
      Tutorial();
      
      if(PublishSettingsController.publishingPlatform != null && (PublishSettingsController.publishingPlatform.platformFamily == PublishingPlatform.PlatformFamily.Windows10 || PublishSettingsController.publishingPlatform.platformFamily == PublishingPlatform.PlatformFamily.AppleMacOSX))
      {
        gyroTuto.GetComponent<Image>().sprite = GyroImagePC;
        gyroTuto.GetComponent<Image>().SetNativeSize();
      }
      InvokeRepeating("Tutorial1Position", 0.5f, 0.05f);
    }
    else
    {
    
      // Marks the tutorial as done, so updateThrottle never tries to end it.
      onetime = true;
    }

  }
 	private void Tutorial()
    {
		int tutorialCount = PlayerPrefs.GetInt("Tutorial");
		tutorialCount++;
		PlayerPrefs.SetInt("Tutorial",tutorialCount);

		newPhantom = (GameObject)Instantiate(phantomTuto,phantomTuto.transform.position,Quaternion.identity);
		newPhantom.transform.SetParent(phantomTuto.transform,true);

		newPhantom.transform.localScale = new Vector3(1,1,1);
		newPhantom.GetComponent<Image>().color = new Color(1,1,1,0.7f);

		newPhantomRect = newPhantom.GetComponent<RectTransform>();
		newPhantomRect.localPosition = Vector3.zero;
	}
  private void Tutorial1Position()
  {
    // Moves the phantom up by a hundredth of the background height per 0.05 s tick and restarts at
    // zero past 85 percent. Example: height 400 gives steps of 4 and a reset above 340, a loop of
    // about 86 ticks.
    float descida = throttleBkg.rectTransform.sizeDelta.y/100;

    newPhantomRect.localPosition = new Vector3(newPhantomRect.localPosition.x,newPhantomRect.localPosition.y+descida,newPhantomRect.localPosition.z);

    if(newPhantomRect.localPosition.y > throttleBkg.rectTransform.sizeDelta.y*0.85f)
    {
      newPhantomRect.localPosition = Vector3.zero;
    }
    
  }
  private void Tuto2()
  {
      // Any stick or rudder input beyond 0.2 in either direction ends the gyro tutorial and both
      // of its repeating calls.
      if(airplaneController.inputAileron > 0.2f || airplaneController.inputElevator > 0.2f || airplaneController.inputRudder > 0.2f || airplaneController.inputAileron < -0.2f || airplaneController.inputElevator  < -0.2f || airplaneController.inputRudder < -0.2f)
      {
        gyroTuto.SetActive(false);
        CancelInvoke("Tuto2");
        CancelInvoke("Tuto2Rotation");
      }
  }
  private void Tuto2Rotation()
  {
     // Euler angles come back in 0 to 360, so values above 180 are shifted down, e.g. 350 becomes
     // -10. The image then swings one degree per tick between about -20 and 20.
     float RotateZ = (gyroTutoRectTransform.localEulerAngles.z > 180)? gyroTutoRectTransform.localEulerAngles.z-360:gyroTutoRectTransform.localEulerAngles.z;
     
     if(stateanim && RotateZ > 20) stateanim = false;
     else if(!stateanim && RotateZ < -20) stateanim = true;

     if(stateanim) gyroTutoRectTransform.Rotate(0.0f, 0.0f, 1f);
     else gyroTutoRectTransform.Rotate(0.0f, 0.0f, -1f);
  }
  void findAircraft() {
    this.aircraft = FindObjectOfType<TGPlaneControl>();
    if (this.aircraft != null) {
      this.turbines = aircraft.GetComponentsInChildren<TurbineManager>();
      this.airplaneController = aircraft.GetComponent<AirplaneController>();
      this.reverseManager = aircraft.GetComponent<ReverseManager>();
      this.info = aircraft.GetComponent<AircraftInfo>();
			// Biplanes and WW2 aircraft have no reverse range; others can pull the slider down to
			// -0.2.
			if(info.aircraftType == AircraftBuilder.AircraftPadrao.BIPLANO || info.aircraftType == AircraftBuilder.AircraftPadrao.WW2) {
      	slider.minValue = 0;
		  } else {
				slider.minValue = -0.2f;
			}
			
			// Only 1, 2 or 4 engines set up levers; any other count leaves leversFirstPosition
			// null, so updateThrottle returns at once.
			int totalEngines = turbines.Length;
      if (totalEngines == 4) {
        barLever1[0].enabled = false;
        barLever2[0].enabled = false;
        barLever2[1].enabled = false;
        leversFirstPosition = new Vector3[4]{barLever4[0].rectTransform.localPosition,barLever4[1].rectTransform.localPosition,barLever4[2].rectTransform.localPosition,barLever4[3].rectTransform.localPosition};
        throttleBkg.sprite = throttle4;
        lever.sprite = lever4;
      }
      if (totalEngines == 2) {
        barLever1[0].enabled = false;
        barLever4[0].enabled = false;
        barLever4[1].enabled = false;
        barLever4[2].enabled = false;
        barLever4[3].enabled = false;
        leversFirstPosition = new Vector3[2]{barLever2[0].rectTransform.localPosition,barLever2[1].rectTransform.localPosition};
        throttleBkg.sprite = throttle2;
        lever.sprite = lever2;
      }
      if (totalEngines == 1) {
        barLever2[0].enabled = false;
        barLever2[1].enabled = false;
        barLever4[0].enabled = false;
        barLever4[1].enabled = false;
        barLever4[2].enabled = false;
        barLever4[3].enabled = false;
        leversFirstPosition = new Vector3[1]{barLever1[0].rectTransform.localPosition};
        throttleBkg.sprite = throttle1;
        lever.sprite = lever1;
      }
      throttleBkg.SetNativeSize();
      lever.SetNativeSize();
      
      if (totalEngines == 4) {
        // Horizontal offsets per bar, applied in full at zero throttle and shrinking to nothing at
        // full throttle.
        this.valores = new float[]{-20,-10,10,20};
      }
      if (totalEngines == 2) {
        this.valores = new float[]{-20,10};
      }
      if (totalEngines == 1) {
        this.valores = new float[]{0};
      }
      
      InvokeRepeating("updateThrottle", 0.1f, 0.1f);
      CancelInvoke("findAircraft");
    }
  }

  void updateThrottle() {
    if(leversFirstPosition == null) return;
    
    desloc = lever.rectTransform.localScale;
    // The lever shrinks as throttle rises: scale 1 at 0, 0.7 at 1, and 1.06 at -0.2.
    desloc.x = 1- slider.value*0.3f;
    desloc.y = 1- slider.value*0.3f;
    lever.rectTransform.localScale = desloc;
    for (int i=0;i<leversFirstPosition.Length;i++) {
      // barLever4 is always written at index i; the same position and scale are copied to the 2-
      // or 1-engine bars when that layout is in use. Example for 4 engines at value 0.5: bar 0
      // sits 10 left of its starting x.
      desloc = barLever4[i].rectTransform.anchoredPosition;
      desloc.x = leversFirstPosition[i].x + valores[i]*(1-slider.value);
      barLever4[i].rectTransform.anchoredPosition = desloc;
      if (leversFirstPosition.Length == 2) {
        barLever2[i].rectTransform.anchoredPosition = desloc;
      }
      if (leversFirstPosition.Length == 1) {
        barLever1[i].rectTransform.anchoredPosition = desloc;
      }
      
      desloc = barLever4[i].rectTransform.localScale;
      desloc.x = 1- slider.value*0.3f;
      // Bar height follows the slider directly, so negative reverse values give a negative y
      // scale.
      desloc.y = slider.value;
      barLever4[i].rectTransform.localScale = desloc;
      if (leversFirstPosition.Length == 2) {
        barLever2[i].rectTransform.localScale = desloc;
      }
      if (leversFirstPosition.Length == 1) {
        barLever1[i].rectTransform.localScale = desloc;
      }
    }
    
    int statusOn = 0;
    // Counts running engines from engineHud, not from this.turbines. Example: 3 of 4 running gives
    // statusEngines 0.75, and none gives 0.
    for (int i=0;i<engineHud.turbines.Length;i++){
      statusOn = engineHud.engineOn[i]?statusOn+1:statusOn;
    }
    float step = 1f/engineHud.turbines.Length;
    float statusEngines = statusOn==0?0f:step*statusOn;
    
    // Between -0.1 and 0 the reverse state is left unchanged, so it only flips at clearly
    // separated positions.
    if (slider.value <= -0.1f) {
      reverseManager.setReverseStatus(true);
    } else if(slider.value > 0) {
      reverseManager.setReverseStatus(false);
    }
    
    if (!isAutoPilot) {
      throttlePosition = slider.value;
    } else {
      slider.value = 0.5f;
    }
    
    // Example: throttlePosition 0.8 with 3 of 4 engines running sends 0.6.
    airplaneController.throttle = throttlePosition * statusEngines;
    
  
    // Runs once: the first push above 0.1 ends the throttle tutorial and, when the Control setting
    // is 0, starts the gyro tutorial.
    if(slider.value > 0.1f && !onetime)
    {
      CancelInvoke("Tutorial1");
      CancelInvoke("Tutorial1Position");
      onetime = true;
      
      
      Destroy(newPhantom);
      if(PlayerPrefs.GetInt("Control") == 0)
      {
        gyroTuto.SetActive(true);
        gyroTutoRectTransform = gyroTuto.GetComponent<RectTransform>();

        InvokeRepeating("Tuto2", 0.5f, 2f);
        InvokeRepeating("Tuto2Rotation", 0.5f, 0.05f);
      }
      
      
    }
  }

  public void changing(int status) {
    // A negative status pulls the slider out of reverse to 0 and switches reverse off; a status of
    // 0 or more does nothing.
    bool isReverse = status>=0;
    if (!isReverse && slider.value < 0) {
      slider.value = 0;
      reverseManager.setReverseStatus(false);
    }
  }

  public void ResetThrottle () {
    slider.value = 0;
    // Redraws at once instead of waiting for the next 0.1 s tick. Before the aircraft is found,
    // only the slider changes, since updateThrottle returns early.
    updateThrottle();
  }

  public void SetThrottle (float value) {
    slider.value = value;
    updateThrottle();
  }

  public float GetThrottle () {
    return slider.value;
  }

  
}
