/*
 * Fades the particle emission rate up by night and down by day, between zero and the rate set at
 * start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class TOD_ParticleAtNight : MonoBehaviour
{
    public float fadeTime = 1.0f;

    ParticleSystem particleComponent;
    float particleEmission;
    float lerpTime;

    protected void Start()
    {
        particleComponent = GetComponent<ParticleSystem>();
        particleEmission = particleComponent.emissionRate;
        particleComponent.emissionRate = TOD_Sky.Instance.IsNight ? particleEmission : 0.0f;
    }

    protected void Update()
    {
        int dir = TOD_Sky.Instance.IsNight ? 1 : -1;
        // The fade fraction moves 1/fadeTime per second and is clamped to 0..1; with fadeTime 2
        // and half-second frames it steps 0, 0.25, 0.5, up to 1.
        lerpTime = Mathf.Clamp01(lerpTime + dir * Time.deltaTime / fadeTime);
        particleComponent.emissionRate = Mathf.Lerp(0.0f, particleEmission, lerpTime);
    }
}
