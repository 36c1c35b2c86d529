// Stand-in for the Unity engine (3.x API): GUIText.
namespace UnityEngine
{
	/// <summary>
	/// Screen text placed by its transform's viewport position; nothing is drawn here.
	/// </summary>
	public class GUIText : Behaviour
	{
	}
}
