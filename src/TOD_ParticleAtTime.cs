/*
 * Each frame sets the particle emission rate from a curve over the sky's hour; the default curve
 * is zero at midnight and 1 at noon.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class TOD_ParticleAtTime : MonoBehaviour
{
    public AnimationCurve Emission = new AnimationCurve(new Keyframe(0, 0), new Keyframe(12, 1), new Keyframe(24, 0));

    ParticleSystem particleComponent;

    protected void Start()
    {
        particleComponent = GetComponent<ParticleSystem>();
    }

    protected void Update()
    {
        particleComponent.emissionRate = Emission.Evaluate(TOD_Sky.Instance.Cycle.Hour);
    }
}
