/*
 * Fades the Light in by night and out by day, between zero and the intensity it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TOD_LightAtNight : MonoBehaviour
{
    public float fadeTime = 1.0f;

    Light lightComponent;
    float lightIntensity;
    float lerpTime;

    protected void Start()
    {
        lightComponent = GetComponent<Light>();
        lightIntensity = lightComponent.intensity;
        lightComponent.enabled = TOD_Sky.Instance.IsNight;
    }

    protected void Update()
    {
        int dir = TOD_Sky.Instance.IsNight ? 1 : -1;
        // The fade fraction moves 1/fadeTime per second and is clamped to 0..1; with fadeTime 2
        // and half-second frames it steps 0, 0.25, 0.5.
        lerpTime = Mathf.Clamp01(lerpTime + dir * Time.deltaTime / fadeTime);
        lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);
        lightComponent.enabled = lightComponent.intensity > 0.0f;
    }
}
