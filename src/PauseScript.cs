/*
 * Runs the pause screen. It pauses through TGMediation and draws a minimap with the aircraft icon,
 * the mission finish point and a line between them. It also lets the player switch between tilt
 * and stick steering. Map positions are world metres divided by minimapScale, which is derived
 * from the city's extent and the zoom level. Atualizarscalemap redraws the map on every enable and
 * zoom change. The steering choice is saved in PlayerPrefs under "Control" and pushed into
 * JoystickManche's shared mode flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour
{
	public Image joysticktext;
	public Image accelerometertext;
	public GameObject glowjoy;
	public GameObject glowphone;
	public GameObject manche;
	public GameObject leavepanel;
	public GameObject controlChangePanel;
	public RectTransform map;
	public Image minusbtn;
	public Image plusbtn;
	/// <summary>
	/// Zoom level, kept at 0 (normal) or 1 (map three times larger).
	/// </summary>
	public int ampliCount;
	
	private bool controlEnabled;
	private Vector2 startsize;
	public Joystick joystick;
	public GameObject mapwaypoint;
	public GameObject maphelicopter;
	public RectTransform lineAtoB;
	private AircraftInfo aircraft;
	private TGGameManager tgGameManager;
	public GameObject MinimapImage;
	float TimeScaleSave;
	float terrainSize;
	TerrainScript terrainScript;
	Vector3 finishPoint;
	
	/// <summary>
	/// minimapScale is world metres per map unit, and minimapSize is the map's side length in units
	/// at zoom 0.
	/// </summary>
	float minimapScale = 1.0f;
	float minimapSize = 6250.0f;
	
	
	void Atualizarscalemap(){
		if(ampliCount == 0) {
			// For example, a 12,500 m city gives 2 m per unit at zoom 0 and about 0.67 at zoom 1,
			// matching the map's threefold size.
			minimapScale = terrainSize/minimapSize;
		}else{
			minimapScale = terrainSize/(minimapSize*3);
		}
		
		finishPoint = FindObjectOfType<FinishMissionCollider>().transform.localPosition ;
				// The aircraft icon is placed from the negated terrain world position. It is
				// turned by the negative yaw, because UI rotation about z runs the opposite way to
				// a heading seen from above.
				maphelicopter.GetComponent<RectTransform>().anchoredPosition = new Vector2(-terrainScript.transform.position.x/minimapScale, -terrainScript.transform.position.z/minimapScale);
				maphelicopter.transform.rotation = Quaternion.Euler (0, 0, -aircraft.gameObject.transform.eulerAngles.y);
				Vector3 finishPointMap = finishPoint/minimapScale;
				// The finish point is on the terrain as it is; the negated terrain position is the
				// aircraft's own place on it.
				mapwaypoint.GetComponent<RectTransform>().anchoredPosition = new Vector2(finishPointMap.x, finishPointMap.z);
				
				CenterScrollOnAirplane ();
				
				//Linha
				Vector2 dif = mapwaypoint.GetComponent<RectTransform>().anchoredPosition - maphelicopter.GetComponent<RectTransform>().anchoredPosition;
				lineAtoB.sizeDelta = new Vector2 (dif.magnitude,35);
				lineAtoB.pivot = new Vector2(0,0.5f);
				// The position is read after centering, so it matches the icon's current world
				// position.
				lineAtoB.position = maphelicopter.transform.position;
				float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
				lineAtoB.localRotation = Quaternion.Euler(0, 0, angle);
	}


	public void CenterScrollOnAirplane ()
	{
		// Shifts the map image by the icon's negated offset, which brings the aircraft to the
		// centre of the view.
		MinimapImage.GetComponent<RectTransform> ().anchoredPosition = maphelicopter.GetComponent<RectTransform> ().anchoredPosition * -1;
	}
	
	public void PlusMap()
	{
		if (ampliCount < 1)
		{
			ampliCount++;
			minusbtn.color = new Color(1f, 1f, 1f, 1f);
			// Enlarging by 3 matches the division by 3 in the zoomed scale.
			map.sizeDelta = startsize * 3f;
			plusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			plusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		Atualizarscalemap();
	}
	
	public void MinusMap()
	{
		if (ampliCount > 0)
		{
			ampliCount--;
			plusbtn.color = new Color(1f, 1f, 1f, 1f);
			minusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			map.sizeDelta = startsize;
		}
		else
		{
			minusbtn.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		Atualizarscalemap();
	}
	
	void Awake()
	{
		aircraft = FindObjectOfType<AircraftInfo>();

		tgGameManager = FindObjectOfType<TGGameManager>();
		terrainScript = FindObjectOfType<TerrainScript>();
		// Awake runs before OnEnable, so the terrain size and scale are ready for the first
		// redraw.
		terrainSize =  Mathf.Abs(TGGameManager.currentCityDefinition.topMeters - TGGameManager.currentCityDefinition.bottomMeters);
		MinimapImage.GetComponent<RawImage>().texture = tgGameManager.minimapTexture;

		map.sizeDelta = new Vector2(minimapSize, minimapSize);
		minimapScale = terrainSize/minimapSize;		
		startsize = map.sizeDelta;
		ampliCount = 0;
	}
	void OnEnable ()
	{
		// The time scale is saved before pausing and restored in ResumeGame.
		TimeScaleSave = Time.timeScale;
		if (ampliCount == 0) {
			minusbtn.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		}
		Atualizarscalemap ();
		TGMediation.PauseGame ();
	}
	
	public void BackToMenu()
	{
		TGMediation.HideBanner();
		leavepanel.SetActive(true);
		controlChangePanel.SetActive(false);
	}
	
	public void Yestomenu()
	{
		TGMediation.ResumeGame();
		tgGameManager.FinishMission(false);
		TGMediation.HideBanner();
	}
	
	public void Notomenu()
	{
		leavepanel.SetActive(false);
	}
	
	public void ResumeGame()
	{
		TGMediation.ShowBanner();
		TGMediation.ResumeGame();
		gameObject.SetActive(false);
		leavepanel.SetActive(false);
		controlChangePanel.SetActive(false);
		Time.timeScale = TimeScaleSave;
		
	}
	
	public void ControlsActivatePanel()
	{
		// Each call flips the panel's visibility.
		if (!controlEnabled)
		{
			controlChangePanel.SetActive(true);
			controlEnabled = true;
		}
		else if(controlEnabled)
		{
			controlChangePanel.SetActive(false);
			controlEnabled = false;
		}
		// A missing key reads as 0, so tilt is the default. The saved mode is re-applied to
		// refresh the highlight, and then the sensor is recalibrated.
		if (PlayerPrefs.GetInt("Control") == 0) {
			AcceleromterEnabled();
		} else {
			JoystickEnabled();
		}
		CalibrationManager.Calibrate();
		
		
	}

	public void AcceleromterEnabled()
	{
		PlayerPrefs.SetInt("Control", 0);
		// JoystickManche reads this shared flag on every physics step.
		JoystickManche.usingAccelerometer = true;
		manche.SetActive(false);
		// The two options swap colours so that the selected one is highlighted.
		joysticktext.GetComponent<Outline>().effectColor = new Color(1f, 1f, 1f, 1f);
		joysticktext.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
		accelerometertext.GetComponent<Outline>().effectColor = new Color(0f, 0f, 0f, 1f);
		accelerometertext.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		glowjoy.SetActive(false);
		glowphone.SetActive(true);
	}
	
	public void JoystickEnabled()
	{
		PlayerPrefs.SetInt("Control", 1);
		manche.SetActive(true);
		JoystickManche.usingAccelerometer = false;
		joysticktext.GetComponent<Outline>().effectColor = new Color(0f, 0f, 0f, 1f);
		joysticktext.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		accelerometertext.GetComponent<Outline>().effectColor = new Color(1f, 1f, 1f, 1f);
		accelerometertext.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
		glowjoy.SetActive(true);
		glowphone.SetActive(false);
	}
}
