/*
 * Base for aircraft extras toggled by clicks, each with one animation clip. init runs once and
 * collects the clip (the last AirplaneController animation name), the gear sound, the ailerons and
 * the first aileron's maximum deflection, then calls initExtra. clicked plays the clip forward and
 * calls On, or plays it backward from its end and calls Off. Unblock settles the state when the
 * clip should end.
 */
using UnityEngine;

public abstract class TGExtra : MonoBehaviour
{
  [HideInInspector]
  private bool inited;

  public bool isLocked = false;
  public int indiceAnimation;
  private static int EXTRA_DOWN = 1;
  private static int EXTRA_UP = 2;
  private static int EXTRA_DOWN_TO_UP = 3;
  private static int EXTRA_UP_TO_DOWN = 4;

  private AudioSource gearSound;

  /// <summary>
  /// Returns the old flag and then sets it, so only the first call sees false and init's body runs
  /// once.
  /// </summary>
  public bool alreadyInited()
  {
    var result = this.inited;
    this.inited = true;
    return result;
  }

  private int EXTRA_STATE;
  private bool changeState = false;
  private bool animating = false;

  private Animation animAircraft;
  private float speed = 0.1f;

  private bool extraOn;
  private string animationName;

  [HideInInspector]
  public TGAileron[] lstAilerons;
  [HideInInspector]
  public float firstDeflection;

  [HideInInspector]
  public TGPlaneControl planeControl;

  private void Start()
  {
    this.init();
  }

  public void init()
  {
    if (this.alreadyInited())
    {
      return;
    }

    this.animAircraft = this.gameObject.GetComponentInChildren<Animation>();
    GearManager gm = this.GetComponent<GearManager>();
    this.planeControl = this.GetComponent<TGPlaneControl>();
    
    this.gearSound = gm.gearSound;
    this.EXTRA_STATE = EXTRA_DOWN;
    this.extraOn = false;
    AirplaneController ac = GetComponent<AirplaneController>();
    this.animationName = ac.animationNames[ac.animationNames.Length - 1];
    this.indiceAnimation++;

    this.lstAilerons = this.GetComponentsInChildren<TGAileron>();
    // Needs at least one TGAileron child. firstDeflection is the value subclasses scale and
    // restore.
    this.firstDeflection = this.lstAilerons[0].GetComponent<TGControlSurface>().maxDeflection;
    this.initExtra();
    Invoke("updateSpeed", 1f);

  }

  private void updateSpeed()
  {
    // speed is the inverse of the clip's own speed, so a clip speed of 0.5 gives 2.
    speed = 1f / animAircraft[animationName].speed;
  }

  public void tryingToSetGear()
  {
    Invoke("cancelGPressed", 1);
  }

  private void cancelGPressed()
  {

  }

  public void Unblock()
  {
    this.animating = false;
    this.isLocked = false;
    this.gearSound.Stop();

    if (this.EXTRA_STATE == EXTRA_UP_TO_DOWN)
    {
      this.EXTRA_STATE = EXTRA_DOWN;
    }
    else if (this.EXTRA_STATE == EXTRA_DOWN_TO_UP)
    {
      this.EXTRA_STATE = EXTRA_UP;
    }
  }

  public void clicked()
  {
    // A click starts a move only while no move is running. Otherwise it just clears isLocked.
    if (!this.animating || (this.changeState && !this.animating))
    {


      this.isLocked = true;

      // extraOn true plays the clip backwards from its end and calls Off. Otherwise it plays
      // forwards and calls On.
      if (this.extraOn)
      {
        // SOLTAR
        this.animAircraft[animationName].normalizedTime = 1f;
        this.animAircraft[animationName].speed = -speed;
        this.EXTRA_STATE = EXTRA_UP_TO_DOWN;
        this.Off();
      }
      else
      {
        // RECOLHER				
        this.animAircraft[animationName].normalizedTime = 0f;
        this.animAircraft[animationName].speed = speed;
        this.EXTRA_STATE = EXTRA_DOWN_TO_UP;
        this.On();
      }


      this.gearSound.volume = 2f;
      this.gearSound.Play();

      this.animating = true;

      // Flipped once the move starts, so extraOn names the state being moved to.
      this.extraOn = !this.extraOn;





      this.changeState = false;

      this.animAircraft.Play(animationName);

      // The time the clip needs at this speed. A 2 s clip at speed 0.1 gives 20 s.
      Invoke("Unblock", this.animAircraft[animationName].length / speed);
    }
    else
    {
      this.changeState = false;
      this.isLocked = false;
    }
  }

  public abstract void On();
  public abstract void Off();

  public abstract void initExtra();
}
