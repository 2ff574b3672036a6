/*
 * Drives the aircraft's exterior and cabin lights from HUD toggles. init resets the five-entry
 * state array and polls findAircraft every 0.2 s. Once a TGPlaneControl is found, findAircraft
 * sorts the aircraft's LightBlinking objects into nav, landing, strobe and transponder lists by
 * name, reads the initial toggle states and applies them, then switches to a 3 s day/night check.
 * clicked flips one group per button, and landing and passenger lights also go through
 * TGLightManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUDLights : HUDScript {
  /// <summary>
  /// Indices into stateLights; the numbers passed to clicked are these plus one, apart from 5,
  /// which only plays a sound.
  /// </summary>
  public const int LIGHT_NAVLIGHT = 0;
  public const int LIGHT_LANDING = 1;
  public const int LIGHT_STROBE = 2;
  public const int LIGHT_TRANSPONDER = 3;
  public const int LIGHT_PASSANGER = 4;

  private TGPlaneControl aircraft;
  
  private ArrayList lstNavLights;
  private ArrayList lstLanding;
  private ArrayList lstStrobe;
  private ArrayList lstTransponder;

  public Toggle toggleNav;
  public Toggle toggleLanding;
  public Toggle toggleStroble;
  public Toggle toggleTransponder;
  public Toggle toggleNoSmoke;
  public Toggle togglePassanger;

  private TOD_Sky skydome;
  private TGLightManager lightManager;

  /// <summary>
  /// One flag per LIGHT_ constant. init sets them all true, and they are overwritten from the
  /// toggles when the aircraft is found.
  /// </summary>
  private bool[] stateLights = new bool[5];
  private bool isDay;

  public override void init () {
    if (alreadyInited()) return;

    lstNavLights = new ArrayList();
    lstLanding = new ArrayList();
    lstStrobe = new ArrayList();
    lstTransponder = new ArrayList();
    for (int i=0; i<stateLights.Length; i++) {
      stateLights[i] = true;
    }
    InvokeRepeating("findAircraft",0.2f,0.2f);
  }
  private void findAircraft() {
    aircraft = FindObjectOfType<TGPlaneControl>();
    if (aircraft != null) {
      LightBlinking[] lights = aircraft.GetComponentsInChildren<LightBlinking>();
      
      string strRed = removeChavesFromName(BuilderVARIABLES.LIGHT_RED);
      string strGreen = removeChavesFromName(BuilderVARIABLES.LIGHT_GREEN);
      string strTransponder = removeChavesFromName(BuilderVARIABLES.LIGHT_TRANSPONDER);
      string strLanding = removeChavesFromName(BuilderVARIABLES.LIGHT_FAROL);
      string strStrobe = removeChavesFromName(BuilderVARIABLES.LIGHT_BLINK);
      string strWhite = removeChavesFromName(BuilderVARIABLES.LIGHT_WHITE);
      
      // Matching is by substring, so one object can land in several lists if its name holds more
      // than one marker. Red and green both count as nav lights, and landing and white both count
      // as landing lights.
      for (int i=0; i<lights.Length; i++) {
        GameObject go = lights[i].gameObject;
        if(go.name.IndexOf(strRed) >= 0 || go.name.IndexOf(strGreen) >= 0) {
          lstNavLights.Add(go);
        }
        if(go.name.IndexOf(strTransponder) >= 0) {
          lstTransponder.Add(go);
        }
        if(go.name.IndexOf(strLanding) >= 0 || go.name.IndexOf(strWhite) >= 0)  {
          lstLanding.Add(go);
        }
        if(go.name.IndexOf(strStrobe) >= 0)  {
          lstStrobe.Add(go);
        }
      }
      
      skydome = FindObjectOfType<TOD_Sky>();
      lightManager = aircraft.GetComponent<TGLightManager>();
      
      // Passenger lights start off by day and on by night, overriding whatever the toggle showed.
      isDay = skydome.IsDay;
      if (isDay) {
        togglePassanger.isOn = false;
      } else {
        togglePassanger.isOn = true;
      }

      stateLights[LIGHT_NAVLIGHT] = toggleNav.isOn;
      stateLights[LIGHT_LANDING] = toggleLanding.isOn;
      stateLights[LIGHT_STROBE] = toggleStroble.isOn;
      stateLights[LIGHT_TRANSPONDER] = toggleTransponder.isOn;
      stateLights[LIGHT_PASSANGER] = togglePassanger.isOn;
      
      turnLights(stateLights[LIGHT_NAVLIGHT],lstNavLights);
      turnLights(stateLights[LIGHT_LANDING],lstLanding);
      turnLights(stateLights[LIGHT_STROBE],lstStrobe);
      turnLights(stateLights[LIGHT_TRANSPONDER],lstTransponder);
      updatePassangerLight();
      updateLandingLight();
      
      CancelInvoke("findAircraft");
      // From here the day/night check runs every 3 s for the rest of the component's life.
      InvokeRepeating("updateDayNightLights",0.1f,3f);
    }

  }

  private void updateDayNightLights() {
    if (skydome != null) {
      // The passenger toggle is rewritten only when day flips to night or back, so a manual choice
      // holds until the next transition; the light manager is still refreshed on every tick.
      if (isDay != skydome.IsDay) {
        isDay = skydome.IsDay;
        if (isDay) {
          togglePassanger.isOn = false;
        } else {
          togglePassanger.isOn = true;
        }
        stateLights[LIGHT_PASSANGER] = togglePassanger.isOn;
      }
      updatePassangerLight();
      updateLandingLight();
    }
  }
  
  /// <summary>
  /// Strips square brackets, e.g. "[abc]" becomes "abc", so the marker can be found inside object
  /// names.
  /// </summary>
  private string removeChavesFromName(string txt) {
    txt = txt.Replace("[",string.Empty);
    txt = txt.Replace("]",string.Empty);
    return txt;
  }
  /// <summary>
  /// A null list does nothing; every entry must be a GameObject.
  /// </summary>
  private void turnLights(bool on,ArrayList lst) {
    if (lst == null) return;
    
    for (int j=0;j<lst.Count;j++) {
      GameObject go = (GameObject)lst[j];
      go.SetActive(on);
    }
  }

  public void clicked(string light) {
    // A non-numeric string makes int.Parse throw; numbers outside 1 to 6 fall through the switch
    // with no effect.
    int countClick = int.Parse(light);
    switch(countClick) {
		case 1: 
      // The lights are set to the negated state before the stored flag is flipped, so both end up
      // equal.
      turnLights(!stateLights[LIGHT_NAVLIGHT],lstNavLights);
      stateLights[LIGHT_NAVLIGHT] = !stateLights[LIGHT_NAVLIGHT];
      break;
		case 2: 
      turnLights(!stateLights[LIGHT_LANDING],lstLanding);
      stateLights[LIGHT_LANDING] = !stateLights[LIGHT_LANDING];
      updateLandingLight();
      break;
		case 3: 
      turnLights(!stateLights[LIGHT_STROBE],lstStrobe);
      stateLights[LIGHT_STROBE] = !stateLights[LIGHT_STROBE];
      break;
		case 4:
      turnLights(!stateLights[LIGHT_TRANSPONDER],lstTransponder);
      stateLights[LIGHT_TRANSPONDER] = !stateLights[LIGHT_TRANSPONDER];
      break;
    // Plays the seat belt sound only; no light state changes.
    case 5: //somente o som                
      aircraft.GetComponent<TGPlaneSoundControl>().SeatBelt.Play();
      break;
    case 6: 
     	// Only the stored flag and the light manager change here; the passenger toggle is left as
     	// it is.
     	stateLights[LIGHT_PASSANGER] = !stateLights[LIGHT_PASSANGER];
     	updatePassangerLight();
     	break;
    }
  }
  
  private void updateLandingLight() {
    if (lightManager != null) {
      lightManager.turnLandingLights(stateLights[LIGHT_LANDING]);
    }
  }

  private void updatePassangerLight() {
    if (lightManager != null) {
      lightManager.turnPassangerLights(stateLights[LIGHT_PASSANGER]);
    }
  }
  
  /// <summary>
  /// Sets the toggle as well as the flag but does not call the light manager; the next day/night
  /// tick pushes the new state.
  /// </summary>
  public void activatePassangerLight(bool state) {
    stateLights[LIGHT_PASSANGER] = state;
    togglePassanger.isOn = state;
  }
  public void activateLandingLight(bool state) {
    stateLights[LIGHT_LANDING] = state;
    toggleLanding.isOn = state;
  }
}
