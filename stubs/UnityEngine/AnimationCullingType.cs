// Stand-in for the Unity engine (3.x API): AnimationCullingType.
namespace UnityEngine
{
	/// <summary>
	/// When an Animation may skip updating; kept only, nothing is culled here.
	/// </summary>
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}
}
