using UnityEngine;

/// <summary>
/// Smooths the accelerometer and stores a rotation that maps the reading at calibration onto (0, 0,
/// -1).
/// </summary>
public class CalibrationManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	static Vector3 accel;
	static float kFilterFactor = 0.5f;
	static Vector3 prev;
	
	// Update is called once per frame
	void FixedUpdate () {
		// Exponential smoothing with a factor of 0.5: each step averages the new normalized
		// reading with the previous one.
		accel = Input.acceleration.normalized * kFilterFactor + (1-kFilterFactor) * prev;
		prev = accel;
	}
	
	
	
	static Matrix4x4 calibrationMatrix;
	public static Vector3 accelerationSnapshot;

	/// Get the statically filtered value of the accelerometer at the time of calling.
	public static void Calibrate() {
		accelerationSnapshot = accel;
		Quaternion rotateQuaternion =  Quaternion.FromToRotation(new Vector3(0, 0, -1), accelerationSnapshot);
		//create identity matrix ... rotate our matrix to match up with down vec
		Matrix4x4 matrix = Matrix4x4.TRS (Vector3.zero, rotateQuaternion, new Vector3 (1.0f, 1.0f, 1.0f));
		//get the inverse of the matrix
		calibrationMatrix = matrix.inverse;
	} 
	
	/// Get the acceleration of the device after calibration.	 
	public static Vector3 FixedAcceleration() {
		
		Vector3 acceleration = calibrationMatrix.MultiplyVector( accel );
		// Only y and z go through the calibration; x stays raw filtered acceleration.
		acceleration.x = accel.x;
		return acceleration;
	}
}
