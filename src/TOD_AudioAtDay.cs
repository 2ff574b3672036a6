/*
 * Fades the AudioSource in by day and out by night, between silence and the volume it had at
 * start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TOD_AudioAtDay : MonoBehaviour
{
    public float fadeTime = 1.0f;

    AudioSource audioComponent;
    float audioVolume;
    float lerpTime;

    protected void Start()
    {
        audioComponent = GetComponent<AudioSource>();
        audioVolume = audioComponent.volume;
        audioComponent.enabled = TOD_Sky.Instance.IsDay;
    }

    protected void Update()
    {
        int dir = TOD_Sky.Instance.IsDay ? 1 : -1;
        // The fade fraction moves 1/fadeTime per second and is clamped to 0..1; it starts at 0, so
        // sound fades in even when play begins by day.
        lerpTime = Mathf.Clamp01(lerpTime + dir * Time.deltaTime / fadeTime);
        audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);
        audioComponent.enabled = audioComponent.volume > 0.0f;
    }
}
