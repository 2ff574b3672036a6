/*
 * Switches the HUD between six option panels from a toggle group, bringing the chosen panel to the
 * front and moving the instrument panel aside while any panel is open. init collects the panels in
 * a fixed order, sizes them to the canvas reference resolution, and shows the panel of any toggle
 * already on. One second later, ativarScripts initializes each panel's script, hides three of the
 * panels and returns to no panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDBotoes : HUDScript {

    private ToggleGroup group;
    public HUDPainel painelCameras;
    public HUDPainel painelLight;
    public HUDPainel painelAutoPilot;
    public HUDPainel painelComms;
    public HUDPainel painelEngine;
    public HUDPainel painelControls;

    public HUDPainel[] paineis;

    private Vector3 desloc;

    private HUDInstrumentsAirplane instruments;

    public CanvasScaler scaler;

    public override void init()
    {
        if (alreadyInited())
        {
            return;
        }

        group = GetComponent<ToggleGroup>();

        paineis = new HUDPainel[6];

        paineis[0] = painelCameras;
        paineis[1] = painelLight;
        paineis[2] = painelAutoPilot;
        paineis[3] = painelComms;
        paineis[4] = painelEngine;
        paineis[5] = painelControls;

        for (var i = 0; i < paineis.Length; i++)
        {
            HUDPainel hud = paineis[i].gameObject.GetComponent<HUDPainel>();
            hud.initPainel(scaler.referenceResolution);
        }

        instruments = FindObjectOfType<HUDInstrumentsAirplane>();

        Toggle[] todos = gameObject.GetComponentsInChildren<Toggle>();
        bool tem = false;
        // Each matching toggle resets every panel before showing its own, so when several are on,
        // the last one found wins.
        for (var i = 0; i < todos.Length; i++)
        {
            if (todos[i].isOn)
            {
                activate(todos[i].name);
                tem = true;
            }
        }

        if (!tem)
        {
            activate("none");
        }

        Invoke("ativarScripts", 1f);
    }

    private void ativarScripts()
    {
        painelCameras.GetComponent<HUDScript>().init();
        painelLight.GetComponent<HUDScript>().init();
        painelAutoPilot.GetComponent<HUDScript>().init();
        painelComms.GetComponent<HUDScript>().init();
        painelEngine.GetComponent<HUDScript>().init();
        painelControls.GetComponent<HUDScript>().init();

        painelControls.gameObject.SetActive(false);
        painelEngine.gameObject.SetActive(false);
        painelCameras.gameObject.SetActive(false);

        activate("none");
    }

    private void activate(string toActivate)
    {
        painelCameras.toBack();
        painelLight.toBack();
        painelAutoPilot.toBack();
        painelComms.toBack();
        painelEngine.toBack();
        painelControls.toBack();

        // The name is matched case-insensitively; "none" moves the instruments back, and any other
        // name moves them aside, even one that matches no panel.
        if (toActivate.ToLower() == "none")
        {
            instruments.move(false);
        }
        else
        {
            instruments.move(true);
        }

        if (toActivate.ToLower() == "camera")
        {
            painelCameras.toFront();
        }
        else if (toActivate.ToLower() == "light")
        {
            painelLight.toFront();
        }
        else if (toActivate.ToLower() == "autopilot")
        {
            painelAutoPilot.toFront();
        }
        else if (toActivate.ToLower() == "comms")
        {
            painelComms.toFront();
        }
        else if (toActivate.ToLower() == "engine")
        {
            painelEngine.toFront();
        }
        else if (toActivate.ToLower() == "controls")
        {
            painelControls.toFront();
        }
    }

    /// <summary>
    /// Only the first active toggle of the group is checked, and the panel shown comes from the
    /// argument, not from that toggle.
    /// </summary>
    public void clicked(string name)
    {
        var toggle = group.ActiveToggles().GetEnumerator();
        toggle.MoveNext();
        {
            Toggle t = toggle.Current;
            // A null Current is taken as no toggle being active, which closes all panels.
            if (t != null)
            {
                activate(name);
            }
            else
            {
                activate("none");
            }
        }
    }
}
