/*
 * Keeps the camera at its starting field of view and shakes it while airspeed is rising. Once a
 * second, updateSpeed stores the IAS change since its last call. LateUpdate eases a smoothed copy
 * toward that value by 0.01 per frame and, while the copy is positive, shifts the camera by one of
 * nine grid offsets in turn. Start also sets the far clip plane from the quality level.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameCamera : MonoBehaviour
{
	#region Public Fields

	public static bool isCameraPassanger;
	public Camera gameCamera;
	/// <summary>
	/// Static, and also read by FlapManager. When true here, the shake is 100 times weaker.
	/// </summary>
	public static bool isCameraCockpit = false;
	public float standartFieldOfView = 40;

	#endregion

	#region Private Fields

	private TGPlaneControl planeControl;
	private float oldSpeed;
	private float field;
	private Vector3[] shake;
	private float fieldToBe;
	private int ctd;

	#endregion

	#region Public Methods

	private void Start()
	{
		this.planeControl = FindObjectOfType<TGPlaneControl>();
		this.standartFieldOfView = this.gameCamera.fieldOfView;

		this.shake = new Vector3[9];
		this.shake[0] = new Vector3(-1, -1, 0);
		this.shake[1] = new Vector3(-0, -1, 0);
		this.shake[2] = new Vector3(1, -1, 0);
		this.shake[3] = new Vector3(-1, 0, 0);
		this.shake[4] = new Vector3(0, 0, 0);
		this.shake[5] = new Vector3(1, 0, 0);
		this.shake[6] = new Vector3(-1, 1, 0);
		this.shake[7] = new Vector3(-0, 1, 0);
		this.shake[8] = new Vector3(1, 1, 0);

		this.InvokeRepeating("updateSpeed", 1f, 1f);

		switch (QualitySettings.GetQualityLevel())
		{
			case 0:
				this.gameCamera.farClipPlane = 10000f;
				break;
			case 1:
				this.gameCamera.farClipPlane = 17000f;
				break;
			case 2:
				this.gameCamera.farClipPlane = 24000f;
				break;
			case 3:
				this.gameCamera.farClipPlane = 31000f;
				break;
			case 4:
				this.gameCamera.farClipPlane = 38000f;
				break;
			case 5:
				this.gameCamera.farClipPlane = 45000f;
				break;
			default:
				this.gameCamera.farClipPlane = 50000f;
				break;
		}
	}


	#endregion



	#region Private Methods

	private void OnEnable()
	{
		// OnEnable runs before Start, so Start reads this camera's field of view.
		this.gameCamera = this.GetComponent<Camera>();
	}

	private void updateSpeed()
	{
		float speed = this.planeControl.IAS;

		// For IAS 100 then 110, fieldToBe becomes 10.
		this.fieldToBe = speed - this.oldSpeed;
		this.oldSpeed = speed;
	}

	private void LateUpdate()
	{
		float speedChange = 0.01f;
		
		this.field = this.fieldToBe > this.field ? this.field + speedChange : this.field - speedChange;
		// Snaps inside 0.02 so the value settles. Going from 0 to 10 takes about 1000 frames.
		this.field = (Mathf.Abs(this.field - this.fieldToBe) < speedChange * 2) ? this.fieldToBe : this.field;
		
		if (GameCamera.isCameraPassanger)
		{
			if (this.gameCamera.fieldOfView != standartFieldOfView)
			{
				this.gameCamera.fieldOfView = this.standartFieldOfView;
			}
		}
		else
		{
			if (this.gameCamera.fieldOfView != standartFieldOfView)
			{
				this.gameCamera.fieldOfView = standartFieldOfView;
			}
		}



		if (this.field > 0)
		{
			float div = isCameraCockpit ? 500000 : 5000;
			
			this.ctd++;
			
			int indice = this.ctd % 9;
			
			// Outside the cockpit, field 10 moves the camera 10 / 5000 = 0.002 units per axis each
			// frame.
			this.gameCamera.transform.Translate(shake[indice] * (this.field / div));
		}
	}

	#endregion
}
