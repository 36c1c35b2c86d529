// Stand-in for the Unity engine (3.x API): GUITexture.
namespace UnityEngine
{
	/// <summary>
	/// A screen image; nothing is drawn here.
	/// </summary>
	public class GUITexture : Behaviour
	{
	}
}
