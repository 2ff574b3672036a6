/*
 * Runs engine start-up and the two fuel tanks on the HUD. init puts every gauge at full rpm with
 * engines on, polls for the aircraft to cache its turbines, engine manager and controller, and
 * starts a fuel burn every 1.5 s. Each frame, Update spins up the engine whose start button is
 * held, or lets the gauges fall toward idle or zero. It then colours and labels them, and moves
 * fuel between the tanks or dumps it while those buttons are held. When both tanks empty, every
 * engine is shut down once, and only an engine that reaches start-up rpm again re-arms that
 * shutdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDEngine : HUDScript {
	
	public RectTransform barLeft;
	public RectTransform barRight;
	public RectTransform switchButton;
	public RectTransform[] imgRPM;
	private Image[] imgRPMBackground;
	/// <summary>
	/// Gauge rpm in degrees from 0 to 180; the label shows it as a percentage. Sized for four
	/// engines.
	/// </summary>
	private float[] rpmEngines = new float[4];
	[HideInInspector]
	public bool[] engineOn = new bool[4];


	private bool onIsPressed = false;
	private bool outIsPressed = false;
	
	/// <summary>
	/// Tank quantities, kept between 0 and 100.
	/// </summary>
	private float qtdeLeft = 100f;
	private float qtdeRight = 100f;
	
	/// <summary>
	/// Per-frame transfer and dump step, and base burn per tick at full throttle.
	/// </summary>
	private float speed = 0.05f;
	
	/// <summary>
	/// Tank selector values; the knob is set by switchLeft and switchRight.
	/// </summary>
	private int STATE_TO_LEFT = -1;
	private int STATE_TO_RIGHT = 1;
	private int STATE_TO_CENTER = 0;
	
	private int state = 0;
	
	public Image[] imgSwitchOn;
	public Image[] imgSwitchOff;
	public Text[] labelPower;
	public Image[] rpmVelocimetro;


	private TGPlaneControl aircraft;
	private TGEnginesManager engineManager;
	[HideInInspector]
	public TurbineManager[] turbines;
	private AirplaneController airplaneController;
	public RectTransform[] engineRPMComponent;
	public RectTransform[] switchComponent;
	public HorizontalLayoutGroup horizontalGroupRPM;
	public HorizontalLayoutGroup horizontalGroupSwitch;

	/// <summary>
	/// Per-engine starter switch; an engine with its switch off cannot be spun up.
	/// </summary>
	private bool[] starterStatus = new bool[4];

	/// <summary>
	/// Engine whose start button is held, or -1 for none.
	/// </summary>
	private int rpmIndice = -1;

	/// <summary>
	/// Lets the empty-tank shutdown run only once until an engine is started again.
	/// </summary>
	private bool canTurnOffForever = true;

	public override void init() {
		if (alreadyInited()) return;
		state = STATE_TO_CENTER;
		
		imgRPMBackground = new Image[imgRPM.Length];
		
		for (int i = 0; i < imgRPM.Length; i++) {
			
			rpmEngines[i] = 180;
			imgRPM[i].localEulerAngles = new Vector3(0, 0, -180);
			imgRPMBackground[i] = imgRPM[i].GetComponent<Image>();
			engineOn[i] = true;
			starterStatus[i] = true;
		}
		InvokeRepeating("findAircraft", 0.2f, 0.2f);

		InvokeRepeating("spendFuel", 1.5f, 1.5f);
	}
	
	private void spendFuel() {
		if (airplaneController == null) return;
		
		float newSpeed = speed * airplaneController.throttle;

		// Each tank burns newSpeed if it holds that much; if one cannot, the other burns double. A
		// tank holding less than three times newSpeed burns nothing, e.g. at throttle 1 that is
		// below 0.15.
		float speedLeft = qtdeLeft >= newSpeed ? newSpeed : 0;
		float speedRight = qtdeRight >= newSpeed ? newSpeed : 0;

		speedLeft = speedRight == 0 ? newSpeed * 2 : speedLeft;
		speedRight = speedLeft == 0 ? newSpeed * 2 : speedRight;

		speedLeft = Mathf.Abs(qtdeLeft - newSpeed) < newSpeed * 2 ? 0 : speedLeft;
		speedRight = Mathf.Abs(qtdeRight - newSpeed) < newSpeed * 2 ? 0 : speedRight;

		qtdeLeft -= speedLeft;
		qtdeRight -= speedRight;

		// Tank imbalance scaled for the controller, e.g. 60 and 40 give 0.04.
		airplaneController.hudFuelBalance = (qtdeLeft - qtdeRight) * 0.2f / 100f;

		updateFuelQtde();
	}
	
	private void findAircraft() {
		aircraft = FindObjectOfType<TGPlaneControl>();
		if (aircraft != null) {
			turbines = aircraft.GetComponentsInChildren<TurbineManager>();
			engineManager = aircraft.GetComponent<TGEnginesManager>();
			airplaneController = aircraft.GetComponent<AirplaneController>();
			
			int totalEngines = turbines.Length;

			for (int i = 0; i < turbines.Length; i++) {
				turbines[i].idTurbine = i;
			}
			for (int i = 0; i < imgRPMBackground.Length; i++) {
				// Gauges and switches past the turbine count are hidden.
				engineRPMComponent[i].gameObject.SetActive(i < totalEngines);
				switchComponent[i].gameObject.SetActive(i < totalEngines);
			}

			if (totalEngines == 2) {
				horizontalGroupRPM.spacing = 100;
				horizontalGroupSwitch.spacing = 100;
			} else {
				horizontalGroupRPM.spacing = 0;
				horizontalGroupSwitch.spacing = 15;
			}

			CancelInvoke("findAircraft");
		}
	}
	
	void Update () {
		
		if (rpmIndice >= 0 && starterStatus[rpmIndice]) {
			// Rpm rises 100 per second while the button is held; at 140 the engine counts as
			// running, and these steps repeat on each frame the button stays held.
			rpmEngines[rpmIndice] = rpmEngines[rpmIndice] > 180 ? 180 : rpmEngines[rpmIndice] + (100 * Time.deltaTime);
			imgRPM[rpmIndice].localEulerAngles = new Vector3(0, 0, -180 - rpmEngines[rpmIndice]);
			if (rpmEngines[rpmIndice] >= 140) {
				engineOn[rpmIndice] = true;
				turbines[rpmIndice].starter.Stop();
				turbines[rpmIndice].on = true;
				engineManager.turnEngineOn();
				calculateEngineSoundDivisor();
				canTurnOffForever = true;
			} else {
				// Starter volume follows rpm/70, capped at 1, so it is full from 70.
				engineManager.volumeDuringStart = rpmEngines[rpmIndice] / 70f;
				engineManager.volumeDuringStart = engineManager.volumeDuringStart >= 1f ? 1f : engineManager.volumeDuringStart;
			}
			
		} else {
			for (int i = 0; i < engineOn.Length; i++) {
				if (engineOn[i]) {
					
					// Rpm falls 0.5 per frame toward idle at 108 for a running engine, or toward 0
					// for one that is off.
					rpmEngines[i] = rpmEngines[i] > 108 ? rpmEngines[i] - 0.5f : rpmEngines[i];
					imgRPM[i].localEulerAngles = new Vector3(0, 0, -180 - rpmEngines[i]);
				} else {
					
					rpmEngines[i] = rpmEngines[i] > 0 ? rpmEngines[i] - 0.5f : rpmEngines[i];
					imgRPM[i].localEulerAngles = new Vector3(0, 0, -180 - rpmEngines[i]);
				}
			}
		}
		
		for (int i = 0; i < imgRPM.Length; i++) {
			// Bands: 160 and up is red, 120 and below is green, and in between is orange. 108 rpm
			// shows as 60.
			if (rpmEngines[i] >= 160) {
				imgRPMBackground[i].color = Color.red;
				labelPower[i].color = Color.red;
			}
			
			if (rpmEngines[i] <= 120) {
				imgRPMBackground[i].color = Color.green;
				labelPower[i].color = Color.green;
			}
			
			if (rpmEngines[i] > 120 && rpmEngines[i] < 160) {
				imgRPMBackground[i].color = new Color(1, 0.5f, 0);
				labelPower[i].color = new Color(1, 0.5f, 0);
			}
			
			labelPower[i].text = string.Empty + (int) (rpmEngines[i] * 100 / 180);
		}

		if (onIsPressed) {
			if (state == STATE_TO_LEFT) {
				
				// Moves one step per frame into the selected tank while the other has fuel and the
				// target is below 100; centre moves both tanks a step toward each other.
				if (qtdeRight > 0 && (qtdeLeft + speed) < 100) {
					qtdeLeft += speed;
					qtdeRight -= speed;
				}
				
			} else if (state == STATE_TO_RIGHT) {
				
				if (qtdeLeft > 0 && (qtdeRight + speed) < 100) {
					qtdeRight += speed;
					qtdeLeft -= speed;
				}
			} else if (state == STATE_TO_CENTER) {
				
				float right = qtdeRight + (qtdeRight == qtdeLeft ? 0 : qtdeRight < qtdeLeft ? speed : -speed);
				float left = qtdeLeft + (qtdeRight == qtdeLeft ? 0 : qtdeLeft < qtdeRight ? speed : -speed);
				
				qtdeRight = right;
				qtdeLeft = left;
			}
			
			qtdeLeft = qtdeLeft <= 0 ? 0 : qtdeLeft >= 100 ? 100 : qtdeLeft;
			qtdeRight = qtdeRight <= 0 ? 0 : qtdeRight >= 100 ? 100 : qtdeRight;
			
			updateFuelQtde();
		}
		
		if (outIsPressed) {
			
			if (state == STATE_TO_LEFT) {
				// Dumps one step per frame from the selected tank, or from both tanks at centre.
				qtdeLeft = qtdeLeft - speed <= 0 ? 0 : qtdeLeft - speed;
			} else if (state == STATE_TO_RIGHT) {
				qtdeRight = qtdeRight - speed <= 0 ? 0 : qtdeRight - speed;
			} else if (state == STATE_TO_CENTER) {
				qtdeRight = qtdeRight - speed <= 0 ? 0 : qtdeRight - speed;
				qtdeLeft = qtdeLeft - speed <= 0 ? 0 : qtdeLeft - speed;
			}
			
			updateFuelQtde();
		}
	}
	
	private void updateFuelQtde() {
		
		qtdeLeft = qtdeLeft <= 0 ? 0 : qtdeLeft >= 100 ? 100 : qtdeLeft;
		qtdeRight = qtdeRight <= 0 ? 0 : qtdeRight >= 100 ? 100 : qtdeRight;
		
		barLeft.localScale = new Vector3(qtdeLeft / 100f, 1, 1);
		barRight.localScale = new Vector3(qtdeRight / 100f, 1, 1);

		// Both tanks empty triggers the one-time shutdown.
		if (qtdeLeft == 0 && qtdeRight == 0) {
			turnOffEngineEternal();
		}
	}

	private void turnOffEngineEternal() {
		if (canTurnOffForever) {
			rpmIndice = -1;
			canTurnOffForever = false;
			engineManager.turnEngineOff();
			// Shutdown turns every starter switch off, so each engine must be switched on and spun
			// up again.
			for (int i = 0; i < turbines.Length; i++) {
				starterStatus[i] = false;
				setStarterStatus(false, i);
			}
		}
	}
	
	public void onPressed(bool pressed) {
		
		onIsPressed = pressed;
	}
	
	public void outPressed(bool pressed) {
		
		
		outIsPressed = pressed;
	}

	public void enginePressed(int indice) {
		// -1 means the starter button was released; with no engine starting there is nothing to stop.
		if (indice == -1 && rpmIndice >= 0) {
			turbines[rpmIndice].starter.Stop();
		}
		rpmIndice = indice;

		// Starts the starter sound only if it is not already playing and the engine's switch is
		// on.
		if (indice >= 0 && !turbines[rpmIndice].starter.isPlaying && starterStatus[rpmIndice]) {
			turbines[rpmIndice].starter.Play();
			turbines[rpmIndice].starter.volume = 0.5f;
		}
	}

	private void setStarterStatus(bool status, int indice) {
		imgSwitchOn[indice].enabled = status;
		imgSwitchOff[indice].enabled = !status;
		// Either way the engine is marked not running; switching on only allows a spin-up by the
		// start button.
		engineOn[indice] = false;
		if (status) {
			engineManager.turnStarterOn();
		} else {
			turbines[indice].turningOff.Play();
			turbines[indice].on = false;
		}
		if (indice >= 0) {
			labelPower[indice].enabled = status;
			rpmVelocimetro[indice].enabled = status;
		}
		
		calculateEngineSoundDivisor();
	}

	public void starterPressed(int indice) {
		starterStatus[indice] = !starterStatus[indice];
		setStarterStatus(starterStatus[indice], indice);
	}

	public void switchLeft() {
		// From centre the knob goes to the pressed side, from the far side it returns to centre,
		// and it is turned 35, -35 or 0 degrees.
		state = state == STATE_TO_LEFT ? STATE_TO_LEFT : 
			state == STATE_TO_CENTER ? STATE_TO_LEFT : STATE_TO_CENTER;
		
		switchButton.localEulerAngles = new Vector3(0, 0,
		                                            state == STATE_TO_LEFT ? 35 : state == STATE_TO_RIGHT ? -35 : 0);
	}
	
	public void switchRight() {
		
		state = state == STATE_TO_RIGHT ? STATE_TO_RIGHT : 
			state == STATE_TO_CENTER ? STATE_TO_RIGHT : STATE_TO_CENTER;
		
		switchButton.localEulerAngles = new Vector3(0, 0,
		                                            state == STATE_TO_LEFT ? 35 : state == STATE_TO_RIGHT ? -35 : 0);
	}

	private void calculateEngineSoundDivisor() {
		int countStarter = 0;
		int countEngine = 0;

		for (int i = 0; i < turbines.Length; i++) {
			countStarter = starterStatus[i] ? countStarter + 1 : countStarter;
			countEngine = engineOn[i] ? countEngine + 1 : countEngine;
		}

		if (countStarter == 0) {
			engineManager.turnEngineOff();
		}

		// Volume divisors are the fraction of turbines switched on or running, e.g. 3 of 4 gives
		// 0.75; a count of zero gives 1.
		float step = 1f / turbines.Length;
		engineManager.volumeDivisorMinimo = countStarter == 0 ? 1f : (step * countStarter);
		engineManager.volumeDivisorMotorLigado = countEngine == 0 ? 1f : (step * countEngine);
	}
}
