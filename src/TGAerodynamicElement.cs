/*
 * A lifting surface (a wing or a stabiliser half) and the aircraft's only source of lift. Each
 * physics step, at each TGActionPoint child, it takes the airflow (minus the body's velocity at
 * the point), its speed and angle of attack (plus the point's Incidence and, when VariableShape,
 * its TGHighliftDevice's change). The lift coefficient comes from the first curve of the
 * TGCurvesManager (blended, when VariableShape, toward the point's slatedWingCurve as the slats
 * come out), the drag coefficient from the second curve plus induced drag CL^2/(pi*e*AR). Lift
 * and drag are applied at the point. Per point: liftOnSection is its share of WingArea,
 * SectionLift and SectionDrag the forces, Drag the induced part. AR is the span of both halves
 * (twice the farthest point from the centre line) squared over their area. The main wing
 * (isWing) also writes TGPlaneControl.AngleOfAttack, the mean of its points.
 */
using UnityEngine;

public class TGAerodynamicElement : MonoBehaviour {
	public float WingArea;
	public float EfficencyFactor;
	public bool isWing;

	private TGActionPoint[] actionPoints;
	private TGCurvesManager curvesManager;
	private const float airDensity = 1.225f;
	private Rigidbody body;
	private Transform bodyTransform;
	private TGPlaneControl planeControl;
	private float halfSpan;

	void Start () {
		body = GetComponentInParent<Rigidbody>();
		bodyTransform = body.transform;
		planeControl = GetComponentInParent<TGPlaneControl>();
		curvesManager = GetComponentInParent<TGCurvesManager>();
		actionPoints = GetComponentsInChildren<TGActionPoint>();
		foreach (TGActionPoint point in actionPoints) {
			point.Pos = point.transform;
			halfSpan = Mathf.Max(halfSpan, Mathf.Abs(bodyTransform.InverseTransformPoint(point.Pos.position).x));
		}
	}

	void FixedUpdate () {
		float sectionArea = WingArea / actionPoints.Length;
		float aspectRatio = (2 * halfSpan) * (2 * halfSpan) / (2 * WingArea);
		float angleSum = 0;
		foreach (TGActionPoint point in actionPoints) {
			Vector3 position = point.Pos.position;
			point.AirVector = -body.GetPointVelocity(position);
			Vector3 localVelocity = bodyTransform.InverseTransformDirection(-point.AirVector);
			point.AirVectorZ = localVelocity.z;
			point.AirVectorY = localVelocity.y;
			// Speed across the span only: the flow along the span makes no lift.
			point.PointSpeed = new Vector2(point.AirVectorZ, point.AirVectorY).magnitude;

			point.changeFactor = point.VariableShape ? point.ShapeModiffier.change : 0;
			point.slatFactor = point.VariableShape ? point.ShapeModiffier.slats : 0;
			point.PointAngleOfAttack = Mathf.Atan2(-point.AirVectorY, point.AirVectorZ) * Mathf.Rad2Deg + point.Incidence + point.changeFactor;
			angleSum += point.PointAngleOfAttack;

			point.LiftCoef = curvesManager.curves[0].Curve.Evaluate(point.PointAngleOfAttack);
			if (point.VariableShape) {
				point.LiftCoef = Mathf.Lerp(point.LiftCoef, point.slatedWingCurve.Evaluate(point.PointAngleOfAttack), point.slatFactor);
			}
			float inducedCoef = point.LiftCoef * point.LiftCoef / (Mathf.PI * EfficencyFactor * aspectRatio);
			point.DragCoef = curvesManager.curves[1].Curve.Evaluate(point.PointAngleOfAttack) + inducedCoef;

			float dynamicPressure = 0.5f * airDensity * point.PointSpeed * point.PointSpeed;
			point.liftOnSection = sectionArea;
			point.SectionLift = dynamicPressure * sectionArea * point.LiftCoef;
			point.SectionDrag = dynamicPressure * sectionArea * point.DragCoef;
			point.Drag = dynamicPressure * sectionArea * inducedCoef;

			// Lift is square to the airflow and the wing's span; drag runs with the airflow.
			Vector3 liftDirection = Vector3.Cross(bodyTransform.right, point.AirVector).normalized;
			body.AddForceAtPosition(liftDirection * point.SectionLift + point.AirVector.normalized * point.SectionDrag, position);
		}
		if (isWing) {
			planeControl.AngleOfAttack = angleSum / actionPoints.Length;
		}
	}
}
