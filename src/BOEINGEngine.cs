/*
 * Animates an engine panel: a throttle lever, three bar gauges that ease toward the throttle,
 * warning colours, numeric labels, a flap indicator and a gear indicator. Start polls every 0.05 s
 * for a TGPlaneControl. Once it is found, the code takes the engine, flap, gear and controller
 * components from that object and records rest positions. It then starts timers: 0.1 s for the
 * gauges, 0.4 s for flaps and gear, and 0.2 s for labels, the last only when isOnCockpit is false
 * at that moment. The labels read the gauge values that updateEngine builds up over time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BOEINGEngine : PainelCockpit {

    public RectTransform trottle;

    public RectTransform pressionEPR;
    public RectTransform pressionN1;
    public RectTransform pressionEGT;

    public Image imageEPR;
    public Image imageN1;
    public Image imageEGT;

    public RectTransform gearBlocker;
    public Text gearStatus;

    public Text[] labelEPG;
    public Text[] labelN1;
    public Text[] labelEGT;

    public TGEnginesManager engine;
    FlapManager flapManager;
    GearManager gearManager;
    AirplaneController airplaneController;

    float maxTrottleDeslocY = 55f;

    float n1Min = 0.1f;
    float egtMin = 0.4f;

    float maxEPR = 1.03f;
    float maxN1 = 110f;
    float maxEGT = 420f;

    float maxFlapY = 46f;

    public RectTransform flap;
    public Text flapNumber;

    int gearState = -1;

    Vector3 desloc;
    Vector3 firstPositionTrottle;

    float trottleScaleSlerp;
    float n1ScaleSlerp;
    float egtScaleSlerp;

    bool n1On;
    bool egtOn;

    int ctdN1;

    Vector3 deslocFlap;
    Vector3 firstPositionFlap;

    Vector3 firstPositionGear;

    void Start () {
        InvokeRepeating("findAircraft", 0.05f, 0.05f);
    }

    void findAircraft () {
        TGPlaneControl pc = FindObjectOfType<TGPlaneControl>();
        if (pc != null) {
            aircraft = pc.gameObject;

            engine = aircraft.GetComponent<TGEnginesManager>();
            flapManager = aircraft.GetComponent<FlapManager>();
            gearManager = aircraft.GetComponent<GearManager>();
            airplaneController = aircraft.GetComponent<AirplaneController>();

            firstPositionTrottle = trottle.localPosition;
            firstPositionFlap = flap.localPosition;
            firstPositionGear = gearBlocker.localPosition;

            InvokeRepeating("updateEngine", 0.1f, 0.1f);
            InvokeRepeating("updateFlaps", 0.4f, 0.4f);
            InvokeRepeating("updateGear", 0.4f, 0.4f);

            if (!isOnCockpit) {
                InvokeRepeating("updateLabels", 0.2f, 0.2f);
            }

            CancelInvoke("findAircraft");
        }
    }

    void updateEngine () {
        float t = airplaneController.throttle;
        
        desloc = trottle.localPosition;
        // Throttle 0 to 1 raises the lever by up to 55 units.
        desloc.y = firstPositionTrottle.y + t * maxTrottleDeslocY;

        trottle.localPosition = desloc;

        // Each gauge steps 0.01 per 0.1 s tick toward the throttle, so going from 0 to full takes
        // about 10 seconds.
        trottleScaleSlerp += t >= trottleScaleSlerp ? 0.01f : t <= trottleScaleSlerp ? -0.01f : 0;
        trottleScaleSlerp = trottleScaleSlerp <= 0 ? 0 : trottleScaleSlerp >= 1 ? 1 : trottleScaleSlerp;

        n1ScaleSlerp += t >= n1ScaleSlerp ? 0.01f : t <= n1ScaleSlerp ? -0.01f : 0;
        egtScaleSlerp += t >= egtScaleSlerp ? 0.01f : t <= egtScaleSlerp ? -0.01f : 0;

        
        // Once N1 first reaches 0.1 it is held within 0.1 to 1 and never falls back below 0.1; EGT
        // does the same from 0.4.
        if (n1On) {
            n1ScaleSlerp = n1ScaleSlerp <= n1Min ? n1Min :  n1ScaleSlerp >= 1 ? 1 : n1ScaleSlerp;
        }
        else {
            n1On = n1ScaleSlerp >= n1Min ? true : n1On;
        }

        if (egtOn) {
            egtScaleSlerp = egtScaleSlerp <= egtMin ? egtMin :  egtScaleSlerp >= 1 ? 1 : egtScaleSlerp;
        }
        else {
            egtOn = egtScaleSlerp >= egtMin ? true : egtOn;
        }
        
        
        int maxCtd = 120;

        // ctdN1 counts ticks spent at full N1 and counts back down otherwise, moving by one so
        // each exact threshold below is passed through.
        if (n1ScaleSlerp >= 1) {
            ctdN1 = ctdN1 > maxCtd ? maxCtd : ctdN1 + 1;
        }
        else {
            ctdN1 = ctdN1 < 0 ? 0 : ctdN1 - 1;
        }

        // With maxCtd 120 these are 60, 84 and 108 ticks, so about 6, 8.4 and 10.8 seconds at full
        // N1 turn the N1, EGT and EPR images red. Each goes white again ten ticks below its
        // threshold.
        int amarelo = (int) (maxCtd * 0.5f);
        int vermelho = (int) (maxCtd * 0.7f);
        int azul = (int) (maxCtd * 0.9f);

        if (ctdN1 == amarelo) {
            imageN1.color = Color.red;
        }
        if (ctdN1 == amarelo - 10) {
            imageN1.color = Color.white;
        }

        if (ctdN1 == vermelho) {
            imageEGT.color = Color.red;
        }
        if (ctdN1 == vermelho - 10) {
            imageEGT.color = Color.white;
        }

        if (ctdN1 == azul) {
            imageEPR.color = Color.red;
        }
        if (ctdN1 == azul - 10) {
            imageEPR.color = Color.white;
        }

        desloc = pressionEPR.localScale;
        desloc.y = trottleScaleSlerp;
        pressionEPR.localScale = desloc;

        desloc = pressionN1.localScale;
        desloc.y = n1ScaleSlerp >= 1 ? 1 : n1ScaleSlerp;
        pressionN1.localScale = desloc;

        desloc = pressionEGT.localScale;
        desloc.y = egtScaleSlerp >= 1 ? 1 : egtScaleSlerp;
        pressionEGT.localScale = desloc;
    }

    void updateLabels () {
        for (int i = 0; i < labelEPG.Length; i++) {
            float x = maxEPR * trottleScaleSlerp;
            // EPR is truncated to two decimals: scale 0.5 gives 0.515, then 51, then 0.51.
            int x2 = (int) (x * 100f);
            
            x = x2 / 100f;

            labelEPG[i].text = "" + x;
            // N1 and EGT are printed unrounded.
            labelN1[i].text = "" + (maxN1 * n1ScaleSlerp);
            labelEGT[i].text = "" + (maxEGT * egtScaleSlerp);
        }
    }

    void updateFlaps () {
        // The 46 units of travel are split evenly across the flap settings, e.g. four settings
        // move 11.5 per step.
        float d = maxFlapY / flapManager.flaps.Length;
        
        deslocFlap = flap.localPosition;
        deslocFlap.y = firstPositionFlap.y - d * flapManager.flapToBe;

        flap.localPosition = deslocFlap;

        // flapToBe is clamped to the last entry, so the array read stays in range.
        int index = flapManager.flapToBe >= flapManager.flaps.Length - 1 ? flapManager.flaps.Length - 1 : flapManager.flapToBe;
        int flapTo = (int) flapManager.flaps[index];
        
        // A setting of 1 shows as 0.
        flapTo = flapTo == 1 ? 0 : flapTo;

        if (!isOnCockpit) {
            flapNumber.text = "" + flapTo;
        }
    }

    void updateGear () {
        // Text and blocker change only when the gear state differs from the last one seen; the
        // starting -1 forces the first update.
        if (gearState != gearManager.GEAR_STATE) {
            gearState = gearManager.GEAR_STATE;

            gearStatus.text = gearState == GearManager.GEAR_UP ? "UP" : gearState == GearManager.GEAR_DOWN ? "DOWN" : "WAIT";
        
            desloc = gearBlocker.localPosition;
            // The blocker shifts up zero, one or two of its own heights for up, down, or any other
            // state.
            desloc.y = gearState == GearManager.GEAR_UP ? firstPositionGear.y :
                gearState == GearManager.GEAR_DOWN ? firstPositionGear.y + gearBlocker.rect.height :
                    firstPositionGear.y + gearBlocker.rect.height * 2;
            gearBlocker.localPosition = desloc;
        }
    }
}
