/*
 * A free-fly camera. The Horizontal and Vertical axes move it in local space at up to 200 units
 * per second. Releasing the left mouse button toggles mouse look, which then follows the selected
 * RotationAxes mode.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour {
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
 
    public float minimumX = -360F;
    public float maximumX = 360F;
 
    public float minimumY = -60F;
    public float maximumY = 60F;
 
    /// <summary>
    /// Pitch is kept in this field and clamped to minimumY..maximumY. Reading it back from
    /// localEulerAngles would give a value wrapped to 0–360 and break the clamp.
    /// </summary>
    float rotationY = 0F;

    private bool rotateOn;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update () {

        transform.Translate(new Vector3(Input.GetAxis("Horizontal")*Time.deltaTime * 200, 0, Input.GetAxis("Vertical") * Time.deltaTime * 200),Space.Self);


        // Acts on button release, so one click flips look mode exactly once.
        if (Input.GetMouseButtonUp(0)) {
            rotateOn = !rotateOn;
        }
        

        if (rotateOn) {
            if (axes == RotationAxes.MouseXAndY) {
                float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                // Pitch is negated, so positive Mouse Y tilts the view up. Yaw adds to the current
                // angle: 10 plus an input of 0.5 at sensitivity 15 gives 17.5 degrees.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            } else if (axes == RotationAxes.MouseX) {
                transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
            } else {
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }
        }
        
    }
}
