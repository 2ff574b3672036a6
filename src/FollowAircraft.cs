/*
 * Detaches itself in Start. Each frame it then moves to objeto's world position plus its original
 * local offset and sets its angles to its original local angles plus objeto's.
 */
using UnityEngine;

public class FollowAircraft : MonoBehaviour {
    public GameObject objeto;

	// Use this for initialization
	void Start () {
        // Captured before unparenting, so these are offsets relative to the former parent.
        firstPosition = transform.localPosition;
        firstRotation = transform.localEulerAngles;
        gameObject.transform.parent = null;
	}

    Vector3 firstPosition;
    Vector3 firstRotation;
    
    Vector3 deslocPosition = Vector3.zero;
    Vector3 deslocRotation = Vector3.zero;
	
	// Update is called once per frame
	void Update () {

        if (objeto != null) {
            // The offset is added along world axes and is not rotated with objeto. An offset of
            // (0,2,−5) stays toward world −Z whichever way objeto faces.
            deslocPosition.x =  firstPosition.x + objeto.transform.position.x;
            deslocPosition.y =  firstPosition.y + objeto.transform.position.y;
            deslocPosition.z =  firstPosition.z + objeto.transform.position.z;

            deslocRotation.x = firstRotation.x + objeto.transform.localEulerAngles.x;
            deslocRotation.y = firstRotation.y + objeto.transform.localEulerAngles.y;
            deslocRotation.z = firstRotation.z + objeto.transform.localEulerAngles.z;

            transform.position = deslocPosition;

            // With no parent, local Euler angles are world angles.
            transform.localEulerAngles = deslocRotation;
        }
	}
}
