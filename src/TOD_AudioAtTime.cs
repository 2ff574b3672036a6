/*
 * Each frame sets the volume from a curve over the sky's hour (the default peaks at 1 at noon) and
 * disables the source wherever that volume is not above zero.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TOD_AudioAtTime : MonoBehaviour
{
    public AnimationCurve Volume = new AnimationCurve(new Keyframe(0, 0), new Keyframe(12, 1), new Keyframe(24, 0));

    AudioSource audioComponent;

    protected void Start()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    protected void Update()
    {
        audioComponent.volume = Volume.Evaluate(TOD_Sky.Instance.Cycle.Hour);
        audioComponent.enabled = audioComponent.volume > 0.0f;
    }
}
