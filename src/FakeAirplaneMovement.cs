/*
 * Animates the menu's airplane picture. Each frame it slides toward a target point, scales itself
 * and the sibling BackgroundImage up as it nears its start position, and rocks slowly on X and Z.
 * imageChanged restarts the effect: it moves the picture 50 units left and down, sets target
 * scales from its width, and records the starting distance. A repeating timer reverses the rocking
 * and picks a new speed every second.
 */
using UnityEngine;

public class FakeAirplaneMovement : MonoBehaviour
{

	private Vector2 nextPoint;

	private RectTransform thisRectTransform;
	public float range = 5;
	public float moveSpeed = 500;

	private float originalY;

	private RectTransform rectParent;
	private float scaleToBe = 2;
	private float bkgScaleToBe = 2;
	private float speedRotation = 0.001f;

	private bool rotationZ = true;
	private bool rotationX = true;

	private Vector3 firstPosition;

	private BackgroundMenuMovement bkgMenuMov;

	/// <summary>
	/// Zero until imageChanged runs; a zero here makes the divisions in Update give NaN or
	/// infinity, which the checks there turn into scale 2.
	/// </summary>
	private float firstDistance;
	


	// Use this for initialization
	void Start ()
	{
		thisRectTransform = GetComponent<RectTransform> ();
		// Start and scaleToBe both begin at 2, so the scaling block in Update is skipped until
		// imageChanged raises scaleToBe.
		thisRectTransform.localScale = new Vector3 (2, 2, 2);
		originalY = thisRectTransform.anchoredPosition.y;
		
		nextPoint = new Vector2 (thisRectTransform.anchoredPosition.x, UnityEngine.Random.Range (-range, range) + originalY);

		firstPosition = thisRectTransform.localPosition;

		nextPoint = new Vector2 (firstPosition.x, firstPosition.y);

		rectParent = transform.parent.Find ("BackgroundImage").GetComponent<RectTransform> ();

		bkgMenuMov = rectParent.gameObject.GetComponent<BackgroundMenuMovement>();

		// updateRotations first runs after one second, then once every second.
		InvokeRepeating ("updateRotations", 1, 1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (thisRectTransform == null || rectParent == null)
			return;
		// Moves at moveSpeed times ten units per second, which is 5000 with the default value.
		thisRectTransform.anchoredPosition = Vector2.MoveTowards (thisRectTransform.anchoredPosition, nextPoint, moveSpeed * Time.deltaTime * 10);



		if (thisRectTransform.localScale.x != scaleToBe) {
			float currentDistance = Vector2.Distance (thisRectTransform.localPosition, firstPosition);
			// Scale rises in a straight line from 2 at the starting offset to scaleToBe at the
			// start position. With scaleToBe 2.4 and halfway there, it is 0.5 * 0.4 + 2 = 2.2;
			// results below 2, or not finite, become 2.
			float newScale = (1 - currentDistance / firstDistance) * (scaleToBe - 2) + 2;
			newScale = newScale <= 2 ? 2 : newScale;
			newScale = (float.IsNaN (newScale)) ? 2 : newScale;
			newScale = (float.IsInfinity (newScale)) ? 2 : newScale;

			thisRectTransform.localScale = new Vector3 (
				newScale,
				newScale,
				newScale
			);

			// The background scales from 1 up to 1 + bkgScaleToBe over the same progress.
			newScale = (1 - currentDistance / firstDistance) * (bkgScaleToBe) + 1;
			newScale = newScale <= 1 ? 1 : newScale;
			newScale = (float.IsNaN (newScale)) ? 2 : newScale;
			newScale = (float.IsInfinity (newScale)) ? 2 : newScale;
			
			rectParent.localScale = new Vector3 (
				newScale,
				newScale,
				newScale
			);
		}


		Vector3 rotation = thisRectTransform.localEulerAngles;

		rotation.x = rotationX ? rotation.x + speedRotation : rotation.x - speedRotation;
		rotation.z = rotationZ ? rotation.z + speedRotation : rotation.z - speedRotation;

		thisRectTransform.localEulerAngles = rotation;
	}
	
	private void updateRotations ()
	{
		// Sets a step of 0.001 to 0.01 degrees per frame and reverses both rocking directions.
		speedRotation = UnityEngine.Random.Range (1f, 10f) / 1000f;
		rotationZ = !rotationZ;
		rotationX = !rotationX;
	}	
	
	public void imageChanged ()
	{
		float width = thisRectTransform.sizeDelta.x;
		float gameScreenWidth = 600f;
		// Narrower pictures get larger targets: a width of 480 gives 2 / 0.8 = 2.5. The result is
		// clamped to the range 2 to 2.5 and then moved a tenth of the way back toward 2, so 2.5
		// becomes 2.45 and the background target becomes 0.45 * 0.25 = 0.1125.
		scaleToBe = 2 / (width / gameScreenWidth);
		scaleToBe = (scaleToBe < 2) ? 2 : scaleToBe;
		scaleToBe = (scaleToBe > 2.5f) ? 2.5f : scaleToBe;

		thisRectTransform.localPosition = new Vector3 (
			firstPosition.x - 50,
			firstPosition.y - 50,
			thisRectTransform.localPosition.z
		);

		nextPoint = firstPosition;

		scaleToBe = scaleToBe - (scaleToBe - 2) / 10;

		bkgScaleToBe = (scaleToBe - 2) * 0.25f;

		firstDistance = Vector2.Distance (thisRectTransform.localPosition, firstPosition);
		thisRectTransform.localEulerAngles = Vector3.zero;

		bkgMenuMov.randomizeNewPos ();
	}
}
