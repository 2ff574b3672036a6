/*
 * Drives a jet engine instrument panel from the aircraft's throttle. It polls for the aircraft
 * until one appears, then caches its components and starts repeating timers: needles and smoothed
 * readings every 0.1 s, numeric labels every 0.2 s (only when not on the cockpit), and the compass
 * every 0.2 s. The labels read the smoothed values, not the raw throttle, so they lag behind it.
 */
using UnityEngine;
using UnityEngine.UI;
public class LEARJETEngine : PainelCockpit {

	public RectTransform[] trottle;
	public RectTransform[] pressionEPR;

	public Text labelEPG;
    public Text labelN1;
    public Text labelEGT;

	public TGEnginesManager engine;
	private AirplaneController airplaneController;

    private Vector3 desloc;

    private float trottleScaleSlerp;
    private float n1ScaleSlerp;
	private float egtScaleSlerp;

	private bool n1On;
	private bool egtOn;
	private int ctdN1;

    public RectTransform compass;
    public Text compassLabel;

	private float n1Min = 0.1f;
	private float egtMin = 0.4f;
	private float maxEPR = 1.03f;
    private float maxN1 = 110;
	public float maxEGT = 420;

	void Start(){

		InvokeRepeating("findAircraft", 0.05f, 0.05f);
	}

	/// <summary>
	/// Runs every 0.05 s from Start, and the cancel after the first find keeps Init from running
	/// twice.
	/// </summary>
	void findAircraft(){
		TGPlaneControl planeControl = FindObjectOfType<TGPlaneControl>();

		if(planeControl != null){
			
			aircraft = planeControl.gameObject;

			Init();

			CancelInvoke("findAircraft");
		}
	}

	void Init(){

		engine = aircraft.GetComponent<TGEnginesManager>();
		airplaneController = aircraft.GetComponent<AirplaneController>();

        InvokeRepeating("updateEngine", 0.1f, 0.1f);

		if(!isOnCockpit)
			InvokeRepeating("updateLabels", 0.2f, 0.2f);

		InvokeRepeating("updateCompass", 0.2f, 0.2f);
	}

    void updateEngine(){

		float throt = airplaneController.throttle;

        for (int i = 0; i < trottle.Length; i++) {
            desloc = trottle[i].localEulerAngles;
			desloc.z = throt * 360;
			trottle[i].localEulerAngles = desloc;
        }

		// Moves 0.01 per 0.1 s tick toward the throttle, so a full sweep from 0 to 1 takes about
		// 10 s.
		trottleScaleSlerp += throt >= trottleScaleSlerp ? 0.01f : throt <= trottleScaleSlerp ? -0.01f : 0;
		trottleScaleSlerp = trottleScaleSlerp <= 0 ? 0 : trottleScaleSlerp >= 1 ? 1 : trottleScaleSlerp;

		n1ScaleSlerp += throt >= n1ScaleSlerp ? 0.01f : throt <= n1ScaleSlerp ? -0.01f : 0;
		egtScaleSlerp += throt >= egtScaleSlerp ? 0.01f : throt <= egtScaleSlerp ? -0.01f : 0;

		// Once N1 first reaches n1Min it is latched on and never falls below that idle floor
		// again; EGT works the same way with egtMin 0.4.
		if(n1On){
			n1ScaleSlerp = n1ScaleSlerp <= n1Min ? n1Min : n1ScaleSlerp >= 1 ? 1 : n1ScaleSlerp;
		}else{
			n1On = n1ScaleSlerp >= n1Min ? true : n1On;
		}

		if(egtOn){
			egtScaleSlerp = egtScaleSlerp <= egtMin ? egtMin : egtScaleSlerp >= 1 ? 1 : egtScaleSlerp;
		}else{
			egtOn = egtScaleSlerp >= egtMin ? true : egtOn;
		}


		// Counts ticks spent at full N1, held near ctdMax, and drains back toward zero otherwise.
		int ctdMax = 120;
		if(n1ScaleSlerp >= 1){
			ctdN1 = ctdN1 > ctdMax ? ctdMax : ctdN1 + 1;
		}else{
			ctdN1 = ctdN1 < 0 ? 0 : ctdN1 - 1;
		}

        for (int i = 0; i < pressionEPR.Length; i++) {
            desloc = pressionEPR[i].localEulerAngles;
            desloc.z = trottleScaleSlerp * 360;
            pressionEPR[i].localEulerAngles = desloc;
        }
    }

    void updateCompass(){
        desloc = compass.localEulerAngles;
        desloc.z = aircraft.transform.eulerAngles.y;
        compass.localEulerAngles = desloc;
        
        // The int cast truncates, so a heading of 359.8 shows 359.
        compassLabel.text = "" + (int)aircraft.transform.eulerAngles.y;
    }

	void updateLabels(){

		// EPR is truncated to two decimals: a smoothed value of 0.5 gives 1.03 * 0.5 = 0.515, then
		// 51, then 0.51.
		float epr = maxEPR * trottleScaleSlerp;
		int intEpr = (int)(epr * 100);
			epr = intEpr / 100f;
		labelEPG.text = "" + epr;

		int n1 = (int)(maxN1 * n1ScaleSlerp);
		labelN1.text = "" + n1;

		// At the latched EGT idle of 0.4 this shows 420 * 0.4 = 168.
		int egt = (int)(maxEGT * egtScaleSlerp);
		labelEGT.text = "" + egt;
	}

}
