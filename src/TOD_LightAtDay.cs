/*
 * Fades the Light in by day and out by night, between zero and the intensity it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TOD_LightAtDay : MonoBehaviour
{
    public float fadeTime = 1.0f;

    Light lightComponent;
    float lightIntensity;
    float lerpTime;

    protected void Start()
    {
        lightComponent = GetComponent<Light>();
        lightIntensity = lightComponent.intensity;
        lightComponent.enabled = TOD_Sky.Instance.IsDay;
    }

    protected void Update()
    {
        int dir = TOD_Sky.Instance.IsDay ? 1 : -1;
        // The fade fraction moves 1/fadeTime per second and is clamped to 0..1; it starts at 0, so
        // the light fades in even when play begins by day.
        lerpTime = Mathf.Clamp01(lerpTime + dir * Time.deltaTime / fadeTime);
        lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);
        lightComponent.enabled = lightComponent.intensity > 0.0f;
    }
}
