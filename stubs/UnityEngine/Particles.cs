// Stand-in for the Unity engine: ParticleSystem and the legacy ParticleEmitter, keeping the settings the scripts
// set and read back; no particle is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startLifetime = 5f;
	}

	public class ParticleEmitter : Component
	{
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
	}
}
