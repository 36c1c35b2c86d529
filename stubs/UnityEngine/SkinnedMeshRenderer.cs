// Stand-in for the Unity engine (3.x API): SkinnedMeshRenderer.
namespace UnityEngine
{
	/// <summary>
	/// Renderer of an animated, skinned mesh.
	/// </summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
