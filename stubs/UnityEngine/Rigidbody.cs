// Stand-in for the Unity engine (3.x API): Rigidbody.
namespace UnityEngine
{
	/// <summary>
	/// Physics body state. Forces only change <see cref="velocity"/>; nothing is moved by it here.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;

		/// <summary>
		/// A push away from <paramref name="explosionPosition"/> fading to nothing at <paramref name="explosionRadius"/>
		/// (0 = no fade), applied as one physics step of force: velocity change = force / mass * fixedDeltaTime.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 offset = transform.position - explosionPosition;
			float distance = offset.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			float force = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
			Vector3 direction = distance > 0f ? offset / distance : Vector3.up;
			velocity += direction * (force / mass * Time.fixedDeltaTime);
		}
	}
}
