// Stand-in for the Unity engine (3.x API): MeshFilter.
namespace UnityEngine
{
	/// <summary>
	/// Holds the mesh an object shows.
	/// </summary>
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
