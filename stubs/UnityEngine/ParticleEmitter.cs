// Stand-in for the Unity engine (3.x API): ParticleEmitter (legacy particles).
namespace UnityEngine
{
	/// <summary>
	/// Emits particles while <see cref="emit"/> is on; keeps the switches set, no particles are made.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;

		[SerializeField]
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public void ClearParticles()
		{
		}
	}
}
