/*
 * Links the cockpit sliders for flaps, rudder, elevator trim, gear and brake or spoiler to the
 * player's aircraft. init polls every 0.2 s until a TGPlaneControl exists, then caches its
 * FlapManager, AirplaneController, GearManager and AircraftInfo, and sets up the labels and the
 * gear effects. Update does nothing before that. The UI event handlers set nextFlap, rudderState
 * and moveSliderGear, and Update reads them on every tenth frame, counted by ctd.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDControl : HUDScript {

	public Slider flapSlider;
	public RectTransform flapSliderLabels;
	public Slider rudderSlider;
	public Slider trimSlider;
	public Slider gearSlider;
	public Slider breakSlider;
	public HUDGearEffect[] gearEffects;
	public GameObject objGear;
	public GameObject objSpoiler;
	private TGPlaneControl aircraft;
	private AirplaneController airplaneController;
	private FlapManager flapManager;
	private GearManager gearManager;
	private AircraftInfo info;
	/// <summary>
	/// Frame counter; flap and rudder updates run only when it is a multiple of 10.
	/// </summary>
	private int ctd = 0;
	public Text[] lblsFlap;
	public Text breakName;
	/// <summary>
	/// True while the gear slider is being dragged, so the gear state does not overwrite it;
	/// canMoveGearSlider sets it and snapGear clears it.
	/// </summary>
	private bool moveSliderGear = false;


	/// <summary>
	/// Index into flapManager.flaps chosen from the flap slider.
	/// </summary>
	private int nextFlap = 0;
	/// <summary>
	/// -1 for left, 1 for right, 0 for no rudder button held.
	/// </summary>
	private int rudderState = 0;

	
	public override void init() {
		if (alreadyInited()) return;
		InvokeRepeating("findAircraft", 0.2f, 0.2f);
	}
	
	private void findAircraft() {
		aircraft = FindObjectOfType<TGPlaneControl>();
		if (aircraft != null) {
			CancelInvoke("findAircraft");
			flapManager = aircraft.GetComponent<FlapManager>();
			airplaneController = aircraft.GetComponent<AirplaneController>();
			gearManager = aircraft.GetComponent<GearManager>();
			info = aircraft.GetComponent<AircraftInfo>();
			breakName.text = info.haveSpoiler ? "SPOILER" : "BREAK";
			for (int i = 0; i < gearEffects.Length; i++) {
				gearEffects[i].gearManager = gearManager;
			}
			for (int i = 0; i < lblsFlap.Length; i++) {
				if (i < flapManager.flaps.Length) {
					// A flap value of exactly 1 is labelled "0"; any other value shows its number,
					// e.g. 15 gives "15".
					string label = flapManager.flaps[i] == 1f ? "0" : string.Empty + flapManager.flaps[i];
					lblsFlap[i].text = label;
				} else {
					// Labels past the aircraft's flap count are hidden.
					lblsFlap[i].gameObject.SetActive(false);
				}
			}
			objGear.SetActive(info.haveGear);
		}
	}
	
	
	private void updateRudderAndTrim() {
		
		if (ctd % 10 != 0) {
			return;
		}
		
		// Step from this frame's deltaTime, e.g. 0.02 s gives 0.5.
		float diff = 25 * Time.deltaTime;
		rudderSlider.value += diff * rudderState;
		
		// With no button held, the rudder eases toward 0 by one step, then snaps to 0 once it is
		// within two steps, e.g. 0.7 with step 0.5 goes to 0.2, then to 0.
		if (rudderState == 0 && rudderSlider.value != 0) {
			rudderSlider.value += rudderSlider.value > 0 ? -diff : diff;
			rudderSlider.value = Mathf.Abs(rudderSlider.value) < diff * 2 ? 0 : rudderSlider.value;
		}
		
		airplaneController.hudRudderAxisTrim = rudderSlider.value;
		
		if (!moveSliderGear) {
			// Gear up shows 1 and gear down shows 0; while the gear moves, the slider keeps its
			// value.
			gearSlider.value = gearManager.GEAR_STATE == GearManager.GEAR_UP ? 1f : gearManager.GEAR_STATE == GearManager.GEAR_DOWN ? 0 : gearSlider.value;
		}
	}
	
	private void updateFlap() {
		
		if (ctd % 10 != 0) {
			return;
		}
		
		flapManager.controlFlaps.flapToBe = nextFlap;
	}
	
	public void snapFlap() {
		// Centres the slider in the band of nextFlap, e.g. 4 flaps with nextFlap 2 give 0.625.
		float div = 1f / flapManager.flaps.Length;
		flapSlider.value = (nextFlap * div) + (div / 2f);
	}
	
	void Update() {
		if (aircraft == null) {
			return;
		}
		updateFlap();
		updateRudderAndTrim();
		ctd++;
		gearSlider.interactable = !aircraft.grounded;
	}
	
	public void flapChangeValue() {
		float div = 1f / flapManager.flaps.Length;
		// Slider value maps to a flap index by band; a value of exactly 1 stays on the last one.
		nextFlap = Mathf.Min((int)(flapSlider.value / div), flapManager.flaps.Length - 1);
	}
	
	public void rudderClick() {

	}
	
	public void rudderRightPressed(bool pressed) {
		rudderState = pressed ? 1 : 0;
	}
	/// <summary>
	/// Releasing either button sets the state to 0.
	/// </summary>
	public void rudderLeftPressed(bool pressed) {
		rudderState = pressed ? -1 : 0;
	}

	public void trimClick(float value) {
		// Each click moves trim by a fifteenth of the given value.
		trimSlider.value += value / 15f;
		airplaneController.hudElevatorTrim = trimSlider.value;
	}

	public void gearClick() {
		
	}
	
	public void snapGear() {
		// On the ground the gear request is ignored, matching the non-interactive slider set in
		// Update.
		if (aircraft.grounded) return;
		gearManager.tryingToSetGear();
		moveSliderGear = false;
		gearSlider.value = gearSlider.value <= 0.5f ? 0 : 1;
	}

	public void canMoveGearSlider() {
		moveSliderGear = true;
	}
	
	public void breakValueChange() {
		// A value of 0.5 or less means the spoiler is on, so 0 is on and 1 is off.
		airplaneController.setSpoilerHud(breakSlider.value <= 0.5f);
	}
	
	public void breakSnap() {
		breakSlider.value = breakSlider.value <= 0.5f ? 0 : 1;
	}

	public void setSpoilerOnAutomatically(bool status) {
		breakSlider.value = status ? 0 : 1;
		breakValueChange ();
		breakSnap ();
	}
}
