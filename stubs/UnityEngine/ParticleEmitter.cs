// Stand-in for the Unity engine (3.x API): ParticleEmitter (legacy particles).
namespace UnityEngine
{
	/// <summary>
	/// Emits particles while <see cref="emit"/> is on; no particles are made.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;

		public bool enabled
		{
			set { }
		}

		public void ClearParticles()
		{
		}
	}
}
