/*
 * Slides a HUD panel along x between the off-screen left, at minus half the canvas width, and the
 * on-screen position at plus half. initPainel parks it at the left. toFront and toBack set the
 * target and enable or disable its HUDScript, and LateUpdate moves the panel each frame,
 * deactivating it after a hide finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDPainel : MonoBehaviour {

  private Vector3 desloc;
  private Vector2 deslocRect;
  
  private Vector3 nextPosition;
  
  private RectTransform myRect;
  private Vector2 canvasSize;

  public bool iAmHiding;
  
  private HUDScript hudScript;

	
  void Start () {
    initMyRect();
  }

  private void initMyRect() {
    if (myRect == null) {
      myRect = GetComponent<RectTransform> ();
    }
  }

  public void initPainel (Vector2 canvasSize_) {
    canvasSize = canvasSize_;
    initMyRect();
    
    desloc = myRect.localPosition;
    desloc.x = -canvasSize.x/2f;
    myRect.localPosition = desloc;
  }

  void LateUpdate () {
  
    // Moves leftward at 6000 units per second and rightward at 3000. Example: at deltaTime 0.01 a
    // leftward step is 60 and the snap fires within 120 of the target, which keeps it from
    // overshooting back and forth.
    if (myRect.transform.localPosition.x != nextPosition.x) {
      
      float velSubida = 6000f;
      float velDescida = 3000f;
      float vel = myRect.localPosition.x > nextPosition.x ? velSubida*Time.deltaTime : velDescida*Time.deltaTime;
      
      desloc = myRect.localPosition;
      desloc.x += myRect.localPosition.x > nextPosition.x ? -vel : vel;
      myRect.localPosition = desloc;
      
      if(Mathf.Abs(myRect.transform.localPosition.x - nextPosition.x) <= vel*2f) {
        desloc = myRect.localPosition;
        desloc.x = nextPosition.x;
        myRect.localPosition = desloc;
        
        if (iAmHiding) {
          this.gameObject.SetActive(false);
        }
      }
    }
  }



  /// <summary>
  /// canvasSize comes from initPainel, so that must run first.
  /// </summary>
  public void toFront () {
    nextPosition = new Vector3(canvasSize.x/2f,0,0);
    this.gameObject.SetActive(true);
    
    if (this.hudScript == null) {
      this.hudScript = GetComponent<HUDScript>();
    }
    hudScript.enabled = true;
    
    this.iAmHiding = false;
  }
  
  /// <summary>
  /// The panel stays active until the slide ends, so the exit animation is visible.
  /// </summary>
  public void toBack () {
    nextPosition = new Vector3(-canvasSize.x/2f,0,0);
    
    if (this.hudScript == null) {
      this.hudScript = GetComponent<HUDScript>();
    }
    hudScript.enabled = false;
    
    this.iAmHiding = true;
  }
}
