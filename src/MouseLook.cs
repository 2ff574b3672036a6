/*
 * Turns this object's local rotation by mouse or touch drags within fixed pitch and yaw limits,
 * and eases it back to zero after a long idle spell or a centerView call. Each Update reads the
 * press, updates the idle count, and applies the drag. It then writes either the clamped rotation
 * or one centering step, and copies the result to the static eulerLocalRotation.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{

  #region Public Fields

  public Vector3 startOrientation;
  public string ZoomInputAxis = string.Empty;
  public float ZoomSpeed = 100.0f;
  public float MinFOV = 1f;
  public float MaxFOV = 179f;
  public static Vector3 eulerLocalRotation = Vector3.zero;

  #endregion

  #region Private Fields

  private bool FirstClick;
  private Vector3 MouseStart;
  /// <summary>
  /// CameraAngleX and CameraAngleY are added to the rotation every frame. They act as turn rates
  /// that build during a drag and return to zero only on release.
  /// </summary>
  private float CameraAngleY;
  private float CameraAngleX = 180f;
  private float speedOfRotationX = 0.16f;
  private float speedOfRotationY = 0.1f;

  #region Fields set by Update method

  public Vector3 resetView;
  private int ctdReset;
  private int ctdLook;
  private bool canCenterView;
  private int ctdCenterView;
  private int CLICK_BEGAN = 1;
  private int CLICK_END;
  private int stateClick;
  private int ctdClick;

  #endregion

  #endregion

  #region Public Methods

  public void Start()
  {
    this.startOrientation = this.gameObject.transform.localEulerAngles;

  }

  /// <summary>
  /// The switch reads the previous state. So the frame of a release resets the count, and the 200th
  /// idle frame after it starts centering, once per release.
  /// </summary>
  private void changeClickState(int state)
  {
    switch (this.stateClick)
    {
      case 0: // CLICK_END
        this.ctdClick++;
        if (this.ctdClick == 200)
        {
          this.canCenterView = true;
        }
        break;
      case 1: // CLICK_BEGAN
        this.ctdClick = 0;
        break;
    }
    this.stateClick = state;
  }

  public void Update()
  {
    this.ctdLook++;

    if (this.ctdReset == 0)
    {
      transform.localEulerAngles = this.resetView;
      this.ctdReset++;
    }

    bool clicked = false;

    // A later touch in the list overrides an earlier one, so an ended touch can clear a press
    // found before it.
    foreach (Touch t in Input.touches)
    {
      if (t.phase == TouchPhase.Began)
      {
        clicked = true;
      }
      else if (t.phase == TouchPhase.Stationary)
      {
        clicked = true;
      }
      else if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
      {
        clicked = false;
      }
    }

    if (!clicked)
    {
      clicked = Input.GetMouseButton(0);
    }

    this.changeClickState(clicked ? this.CLICK_BEGAN : this.CLICK_END);

    if (clicked && HUDClickManager.clickOutsideUI){
      if (this.FirstClick)
      {
        this.MouseStart = Input.mousePosition;
        this.FirstClick = false;
      }

      var diffX = (Input.mousePosition - this.MouseStart).x;
      var diffY = (Input.mousePosition - this.MouseStart).y;

      this.CameraAngleX += diffX * this.speedOfRotationX * Time.deltaTime;
      this.CameraAngleY += diffY * -1 * this.speedOfRotationY * Time.deltaTime;

      // Resetting the start every other frame limits each added step to one or two frames of
      // pointer movement.
      if (this.ctdLook % 2 == 0)
      {
        this.MouseStart = Input.mousePosition;
      }

    }
    else
    {
      this.FirstClick = true;
      this.CameraAngleX = 0;
      this.CameraAngleY = 0;
    }

    Vector3 newEulerLocal = new Vector3(this.transform.localEulerAngles.x + CameraAngleY, this.transform.localEulerAngles.y + CameraAngleX, this.transform.localEulerAngles.z);

    // Angles run from 0 to 360, so pitch stays in -70..50 and yaw in -130..115. For example, pitch
    // 60 becomes 50 and yaw 200 becomes 230.
    newEulerLocal.x = (newEulerLocal.x < 180 && newEulerLocal.x > 50) ? 50 : (newEulerLocal.x > 180 && newEulerLocal.x < 290) ? 290 : newEulerLocal.x;
    newEulerLocal.y = (newEulerLocal.y < 180 && newEulerLocal.y > 115) ? 115 : (newEulerLocal.y > 180 && newEulerLocal.y < 230) ? 230 : newEulerLocal.y;

    // RESET VIEW

    if (this.canCenterView)
    {
      // While centering, drags are ignored. Each axis is mapped to -180..180 and moved 1 degree
      // toward zero, snapping to zero inside 2 degrees, so yaw 30 takes 29 frames.
      Vector3 rapidez = new Vector3(1f, 1f, 1f);

      var local = this.transform.localEulerAngles;

      local.x = (local.x > 180) ? local.x - 360 : local.x;
      local.y = (local.y > 180) ? local.y - 360 : local.y;
      local.z = (local.z > 180) ? local.z - 360 : local.z;


      local.x += local.x > 0 ? -rapidez.x : rapidez.x;
      local.y += local.y > 0 ? -rapidez.y : rapidez.y;
      local.z += local.z > 0 ? -rapidez.z : rapidez.z;

      local.x = (Mathf.Abs(local.x) < rapidez.x * 2) ? 0 : local.x;
      local.y = (Mathf.Abs(local.y) < rapidez.y * 2) ? 0 : local.y;
      local.z = (Mathf.Abs(local.z) < rapidez.z * 2) ? 0 : local.z;

      this.transform.localEulerAngles = local;


      float verifierLocalX = Mathf.Abs(this.transform.localEulerAngles.x);
      float verifierLocalY = Mathf.Abs(this.transform.localEulerAngles.y);
      float verifierLocalZ = Mathf.Abs(this.transform.localEulerAngles.z);
      float limit = 0.005f;
      // Centering ends only when roll, as well as pitch and yaw, reaches zero.
      if ((verifierLocalX < limit) && (verifierLocalY < limit) && (verifierLocalZ < limit))
      {
        this.canCenterView = false;
        this.ctdCenterView = 0;
      }


      ctdCenterView++;
    }
    else
    {
      this.transform.localEulerAngles = newEulerLocal;
    }
    eulerLocalRotation = this.transform.localEulerAngles;
  }

	#endregion

	#region

	public void centerView()
	{
		this.canCenterView = true;
	}

	#endregion
}
