/*
 * Builds the camera selection list from the camera manager's order and switches the main camera
 * when a toggle is picked. init names each list entry after its camera, labels it in upper case
 * with a 1-based number, and selects the camera of any toggle already on.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDCamera : HUDScript {

    public ToggleGroup group;
    private CameraManager cameraManager;

    public RectTransform windowLeft;
    public RectTransform windowRight;
    public RectTransform[] lstCameras;

    private AircraftInfo info;

    public override void init()
    {
        if (alreadyInited())
        {
            return;
        }


        cameraManager = FindObjectOfType<CameraManager>();
        info = FindObjectOfType<AircraftInfo>();

        // lstCameras needs at least as many entries as the manager's order.
        for (int i = 0; i < cameraManager.order.Length; i++)
        {
            lstCameras[i].name = cameraManager.order[i].name;

            Text txt = lstCameras[i].FindChild("Text").GetComponent<Text>();
            txt.text = lstCameras[i].name.ToUpper();

            Text txtNumber = lstCameras[i].FindChild("Number").GetComponent<Text>();
            txtNumber.text = string.Empty + (i + 1);
        }

        Toggle[] todos = gameObject.GetComponentsInChildren<Toggle>();
        for (var i = 0; i < todos.Length; i++)
        {
            if (todos[i].isOn)
            {
                // Toggles are matched to list entries by case-insensitive name; without a match,
                // index 0 is used.
                int pos = 0;
                for (int j = 0; j < lstCameras.Length; j++)
                {
                    if (todos[i].name.ToLower() == lstCameras[j].name.ToLower())
                    {
                        pos = j;
                        break;
                    }
                }

                cameraManager.setMainCameraToCameraIndex(pos);
            }
        }


    }

    public void setAirplaneWindowView(bool status)
    {
        if (info == null)
        {
            info = FindObjectOfType<AircraftInfo>();
        }

        if (info != null)
        {
            // The window overlays are shown only for the Jato aircraft type; when no aircraft is
            // found, the requested status is used as is.
            status = info.aircraftType == AircraftBuilder.AircraftPadrao.Jato ? status : false;
        }

        windowLeft.gameObject.SetActive(status);
        windowRight.gameObject.SetActive(status);
    }

    public void clicked()
    {
        var toggle = group.ActiveToggles().GetEnumerator();
        toggle.MoveNext();
        {
            Toggle t = toggle.Current;

            int pos = 0;
            for (int j = 0; j < lstCameras.Length; j++)
            {
                if (t.name.ToLower() == lstCameras[j].name.ToLower())
                {
                    pos = j;
                    break;
                }
            }
            cameraManager.setMainCameraToCameraIndex(pos);

            // Audio is refreshed after each camera switch.
            TGPlaneSoundControl soundControl = FindObjectOfType<TGPlaneSoundControl>();
            soundControl.updateAudios();
        }
    }
}
