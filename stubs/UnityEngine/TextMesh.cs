// Stand-in for the Unity engine (3.x API): TextMesh.
namespace UnityEngine
{
	/// <summary>
	/// 3D text; keeps the string set.
	/// </summary>
	public class TextMesh : Component
	{
		public string text = "";
	}
}
