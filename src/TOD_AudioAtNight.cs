/*
 * Fades the AudioSource in by night and out by day, between silence and the volume it had at
 * start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TOD_AudioAtNight : MonoBehaviour
{
    public float fadeTime = 1.0f;

    AudioSource audioComponent;
    float audioVolume;
    float lerpTime;

    protected void Start()
    {
        audioComponent = GetComponent<AudioSource>();
        audioVolume = audioComponent.volume;
        audioComponent.enabled = TOD_Sky.Instance.IsNight;
    }

    protected void Update()
    {
        int dir = TOD_Sky.Instance.IsNight ? 1 : -1;
        // The fade fraction moves 1/fadeTime per second and is clamped to 0..1; with fadeTime 2
        // and half-second frames it steps 0, 0.25, 0.5.
        lerpTime = Mathf.Clamp01(lerpTime + dir * Time.deltaTime / fadeTime);
        audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);
        audioComponent.enabled = audioComponent.volume > 0.0f;
    }
}
