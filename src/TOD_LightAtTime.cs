/*
 * Each frame sets light intensity from a curve over the sky's hour (the default peaks at 1 at
 * noon) and disables the light wherever that intensity is not above zero.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TOD_LightAtTime : MonoBehaviour
{
    public AnimationCurve Intensity = new AnimationCurve(new Keyframe(0, 0), new Keyframe(12, 1), new Keyframe(24, 0));

    Light lightComponent;

    protected void Start()
    {
        lightComponent = GetComponent<Light>();
    }

    protected void Update()
    {
        lightComponent.intensity = Intensity.Evaluate(TOD_Sky.Instance.Cycle.Hour);
        lightComponent.enabled = lightComponent.intensity > 0.0f;
    }
}
