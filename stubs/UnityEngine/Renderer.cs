// Stand-in for the Unity engine (3.x API): Renderer.
namespace UnityEngine
{
	/// <summary>
	/// Draws its object with a material; here it only keeps the material set.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField]
		Material mSharedMaterial;

		public Material sharedMaterial
		{
			get { return mSharedMaterial; }
			set { mSharedMaterial = value; }
		}
	}
}
