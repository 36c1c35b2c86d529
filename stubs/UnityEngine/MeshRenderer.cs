// Stand-in for the Unity engine (3.x API): MeshRenderer.
namespace UnityEngine
{
	/// <summary>
	/// Renderer of a MeshFilter's mesh.
	/// </summary>
	public class MeshRenderer : Renderer
	{
	}
}
