using UnityEngine;

public class TGSmoothLookAt : MonoBehaviour
{
  public Transform target;
  public float damping = 6.0f;
  public bool smooth = true;

  void LateUpdate()
  {
    if (target)
    {
      if (smooth)
      {
        // Look at and dampen the rotation
        Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
        // Blend fraction is deltaTime*damping. At 60 fps that is 0.1 of the remaining turn per
        // frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
      }
      else
      {
       // Just lookat
        transform.LookAt(target);
      }
    }
  }

  void Start()
  {
    // Make the rigid body not change rotation
    if (GetComponent<Rigidbody>())
    {
      GetComponent<Rigidbody>().freezeRotation = true;
    }
  }
}
