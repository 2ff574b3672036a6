/*
 * Orbits this camera around target, using drag-controlled yaw and pitch, pinch zoom and automatic
 * recentering. Start disables TGSmoothLookAt and adds a PinchZoom whose scale sets the distance.
 * Each Update with a target reads the press, turns the angles and sets the rotation. It then
 * places the camera behind the target at distance, decays the angles while centering, keeps the
 * camera above a minimum altitude and aims it at the target.
 */
using UnityEngine;

public class TGMouseOrbit : MonoBehaviour
{
    #region Public Fields

    public Transform target;
    public float distance = 25.0F;
    public float minYAngle = -30f;
    public float maxYAngle = 10f;
    public bool centerViewEnable = true;

    #endregion

    #region Private Fields

    private bool FirstClick;
    private Vector3 MouseStart;
    private float CameraAngleY;
    private float CameraAngleX = 180f;
    private float speedOfRotationX = 1f;
    private float speedOfRotationY = 0.5f;

    #region Fields set by Update method

    private int ctdReset;
    private Vector3 firstPosition;
    private Vector3 resetQuaternion;
    private bool canCenterView;
    private float CameraAngleXToBe;
    private float CameraAngleYToBe;
    private int CLICK_BEGAN = 1;
    private int CLICK_END;
    private int stateClick;
    private int ctdClick;
    private PinchZoom pinch;
    private float firstDistance;

    #endregion

    #endregion

    #region Public Methods

    public void Start()
    {
        this.ctdReset = 0;
        var lookAt = this.GetComponent<TGSmoothLookAt>();
        lookAt.enabled = false;

        // For distance 25, the bounds 37.5 and -7.5 keep the zoomed distance between 17.5 and
        // 62.5.
        this.pinch = this.gameObject.AddComponent<PinchZoom>();
        this.pinch.maxDistance = this.distance * 1.5f;
        this.pinch.minDistance = -this.distance * 0.3f;
        this.firstDistance = this.distance;
    }

    private void changeClickState(int state)
    {
        switch (this.stateClick)
        {
            case 0: // CLICK_END
                this.ctdClick++;
                // The switch reads the previous state. After 80 idle frames this re-arms centering
                // on every frame, unless centerViewEnable is false.
                if (this.ctdClick > 80)
                {
                    this.canCenterView = this.centerViewEnable;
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
        if (null != this.target)
        {
            this.distance = this.firstDistance + this.pinch.scale;
            // ctdReset is 1 on the second frame with a target, and on the first frame after the
            // target returns from null. That frame restores firstPosition, zeroes both angles and
            // re-aims.
            if (this.ctdReset == 1)
            {
                this.transform.position = this.firstPosition;
                this.CameraAngleX = 0;
                this.CameraAngleY = 0;
                this.transform.localPosition = this.transform.up * (this.distance * 0.35f);
                this.transform.localPosition += this.transform.forward * this.distance * -1;

                this.transform.LookAt(this.target);
            }

            bool clicked = false;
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

            // During a pinch, the drag and the idle count both pause.
            if (!this.pinch.changed)
            {
                this.changeClickState(clicked ? this.CLICK_BEGAN : this.CLICK_END);

                if (clicked && HUDClickManager.clickOutsideUI)
                {
                    if (this.FirstClick)
                    {
                        this.MouseStart = Input.mousePosition;
                        this.FirstClick = false;
                    }
                    // MouseStart is kept for the whole press, so holding the pointer away from it
                    // keeps turning the view. The angles stay as they are after release.
                    this.CameraAngleX += (Input.mousePosition - this.MouseStart).x * this.speedOfRotationX * Time.deltaTime;
                    this.CameraAngleY += (Input.mousePosition - this.MouseStart).y * -1 * this.speedOfRotationY * Time.deltaTime;

                    this.CameraAngleY = this.CameraAngleY > this.maxYAngle ? this.maxYAngle : this.CameraAngleY < this.minYAngle ? this.minYAngle : this.CameraAngleY;
                }
                else
                {
                    this.FirstClick = true;
                }
            }
            this.transform.eulerAngles = new Vector3(this.CameraAngleY, this.CameraAngleX, 0);


            // RESET VIEW
            this.transform.localPosition = this.transform.up * (this.distance * 0.35f);
            // With the assignment before it, the camera sits 0.35 * distance along its up and
            // distance back along its forward. Distance 25 gives 8.75 up and 25 back.
            this.transform.localPosition += this.transform.forward * this.distance * -1;

            if (this.canCenterView)
            {
                // Decays 5% per frame until both angles are within 1 of zero.
                this.CameraAngleX = this.CameraAngleX * 0.95f;
                this.CameraAngleY = this.CameraAngleY * 0.95f;
                // From 30 degrees, 30 * 0.95^67 is under 1, so centering takes 67 frames.
                if (Mathf.Abs(this.CameraAngleX) <= 1f && Mathf.Abs(this.CameraAngleY) <= 1f)
                {
                    this.canCenterView = false;
                }
            }

            float minAltitude = TGPlaneControl.altimeterCorrection + 1f;
            // Keeps the camera at least 1 unit above TGPlaneControl.altimeterCorrection before
            // aiming.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y < minAltitude ? minAltitude : this.transform.position.y, this.transform.position.z);
            this.transform.LookAt(this.target);

            if (this.ctdReset == 0)
            {
                // Recorded once, after the first full placement.
                this.firstPosition = this.transform.position;
            }
            this.ctdReset++;
        }
        else
        {
            this.ctdReset = 1;
        }
    }

    public void centerView()
    {
        this.canCenterView = true;
    }

    #endregion
}
