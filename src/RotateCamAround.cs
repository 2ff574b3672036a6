/*
 * Adds an orbit around lookObject, about world up at speed degrees per second, to HeadMovement's
 * drift.
 */
using UnityEngine;

public class RotateCamAround : HeadMovement
{
    #region Public Fields

    public GameObject lookObject;
    public float speed = 1.0F;

    #endregion

    #region Protected Methods

    protected override void MainMovement()
    {
        this.transform.RotateAround(this.lookObject.transform.position, Vector3.up, -speed * Time.deltaTime);
    }

    #endregion
}
