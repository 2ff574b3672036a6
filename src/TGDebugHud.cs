/*
 * Draws an immediate-mode GUI overlay with live flight readouts, a key tutorial and a test
 * checklist. Update copies values from TGPlaneControl and AirplaneController into public integer
 * and string fields. OnGUI then draws three boxes from those cached fields, so the readouts
 * reflect the latest Update. Start looks up all three components on this same GameObject.
 */
using UnityEngine;

public class TGDebugHud : MonoBehaviour {

	[HideInInspector]
	public TGPlaneControl planeControl;
	[HideInInspector]
	public AirplaneController airplaneController;
	[HideInInspector]
	public TGEnginesManager engine;
	public int IAS;
	public int vSpeed;
	public int throttle;
	public int trim;
    public string aero;
	public int altitude;
	
	// Use this for initialization
	void Start () {
		planeControl = GetComponent<TGPlaneControl>();
		engine = GetComponent<TGEnginesManager>();
		airplaneController = GetComponent<AirplaneController>();
	}
	
	// Update is called once per frame
	void Update () {		
		IAS = planeControl.IAS;
		vSpeed = (int)planeControl.VerticalSpeed;
		// Throttle and trim are scaled to percent and truncated toward zero, so 0.456 shows as 45.
		throttle = (int)(airplaneController.throttle * 100);
		trim = (int)(airplaneController.hudElevatorTrim * 100);
        // The aerobrake flag is turned into the text ON or OFF for the instruments box.
        if (planeControl.aerobrakeon)
            aero = "ON"; 
        else
             aero = "OFF";
		// Altitude is the raw world y of this object, not the altimeter reading that
		// TGWheelsManager uses.
		altitude = (int)gameObject.transform.position.y;
	}
	
	void OnGUI(){
        // The three boxes sit side by side along the top edge at x 100, 250 and 450, each 160
        // pixels high. Widening one means moving the x of every box to its right.
        GUI.Box(new Rect(100, 0, 150, 160), "INSTRUMENTS " +
                                                            "\nSpeed: " + IAS + "Kts" +
		                                                    "\nV. Speed: " + vSpeed + "m/s" +
		                                                    "\nThrottle: " + throttle + "%" +
		                                                    "\nAerobrake: " + aero +
		                                                    "\nAltitude: " + altitude);
		// The key labels are literal text, so changing a binding in the input handling does not
		// update them.
		GUI.Box(new Rect(250,0,200,160), "TUTORIAL"+
                                                                 "\n 0 - Throttle UP " +
		                                                         "\n 9 - Throttle DOWN " +
                                                              "\n q - flap UP " +
                                                              "\n w - flap DOWN " +
                                                              "\n z-x - rudder " +
		                                                         "\n g - Gear UP/DOWN " +
                                                              "\n / - Aerobrake ON/OFF " +
                                                              "\n r - Reverse ON/OFF " +
                                                              "\n 1,2,3,4,5 - cameras" );
        // Each checklist line begins with a newline, which keeps the box title on its own row.
        GUI.Box(new Rect(450, 0, 400, 160), "CHECKLIST" +
                                                                    "\n1 -  superficies de controle (aileron e elevator)" + 
                                                                    "\n2 - flaps full (apertar 'q' 10 vezes e esperar a animacao)" +
                                                                    "\n3 - gear: apertar 'g' e assistir a animacao" +
                                                                    "\n4 - reverso: apertar 'r' e assistir a animacao" +
                                                                    "\n5 - colider com luz das pistas" +
                                                                    "\n6 - Voar e conferir: rodas girando, luzes verde/azul/farol..." +
                                                                    "\n");

    }
}
