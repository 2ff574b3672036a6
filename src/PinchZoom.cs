public class PinchZoom : UnityEngine.MonoBehaviour
{
    #region Public Fields

    public float perspectiveZoomSpeed = 0.2f;       // The rate of change of the field of view in perspective mode.
    public float orthoZoomSpeed = 0.2f;        // The rate of change of the orthographic size in orthographic mode.

    public float scale;
    public float maxDistance;
    public float minDistance;
    public bool changed;

    #endregion

    #region Public Methods

    private void Start()
    {
    }

    private void Update()
    {
        // If there are two touches on the device...
        if (UnityEngine.Input.touchCount == 2)
        {
            // Store both touches.
            UnityEngine.Touch touchZero = UnityEngine.Input.GetTouch(0);
            UnityEngine.Touch touchOne = UnityEngine.Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            UnityEngine.Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            UnityEngine.Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            this.scale += deltaMagnitudeDiff * this.perspectiveZoomSpeed;

            // The bounds come from the owner. TGMouseOrbit sets them.
            this.scale = UnityEngine.Mathf.Clamp(this.scale, this.minDistance, this.maxDistance);

            // True only on frames with exactly two touches. TGMouseOrbit suspends dragging then.
            this.changed = true;
        }
        else
        {
            this.changed = false;
        }
    }

    #endregion
}
