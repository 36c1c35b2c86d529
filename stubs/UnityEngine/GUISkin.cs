// Stand-in for the Unity engine (3.x API): GUISkin. Nothing here draws, so it holds nothing.
namespace UnityEngine
{
	/// <summary>
	/// The set of styles GUI controls use (an asset).
	/// </summary>
	public class GUISkin : Object
	{
	}
}
