/*
 * Responsible for maktete the action point, GameObject that applies the force to the wing
 * */
using UnityEngine;

/// <summary>
/// Holds data only. It has no methods or Unity callbacks, so it runs nothing each frame, and every
/// field keeps its Inspector value until another component writes it. AirVectorZ and AirVectorY are
/// stored apart from AirVector, and nothing here keeps the three in step. slatedWingCurve is an
/// AnimationCurve, so a value is read from it by calling Evaluate with an input.
/// </summary>
public class TGActionPoint : MonoBehaviour {
	/**Transform that contains the position of the Action Point**/
    public Transform Pos;	
	/**Vector that stores the current velocity in this frame **/
    public Vector3 AirVector;
	/**Vector that stores the current velocity in the Z axis of the plane**/
    public float AirVectorZ;
	/**Vector that stores the current velocity in the Y axis of the plane**/
    public float AirVectorY;
	/**Is ActionPoint Variable order to simulate slats and flaps**/
    public bool VariableShape;
	/**May their incidence in relation to his father**/
    public float Incidence;
	/**High Lift device**/
    public TGHighliftDevice ShapeModiffier;
	/**Change of variation form**/
    public float changeFactor;
	/** Curve of slat**/
    public float slatFactor;
	/**Point Speed ​​in Relation to the plane**/
    public float PointSpeed;
	/**Point Slope Relative the Speed**/
    public float PointAngleOfAttack;
	/**Vertical Shaft Force**/
    public float LiftCoef;
	/**Horizontal Force**/
	public float DragCoef;
	/**Horizontal Force**/
    public float Drag;
	/**Sectional vessel**/
    public float SectionLift;
	/**Sectional Dragone**/
    public float SectionDrag;
	/**Surface of the profile using**/
    public float liftOnSection;
	/**Sweep**/
    public float swept;
	/**Curva do slat**/
    public AnimationCurve slatedWingCurve;
}
