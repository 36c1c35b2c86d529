// Stand-in for the Unity engine (3.x API): Mesh.
namespace UnityEngine
{
	/// <summary>
	/// A mesh asset; only its name matters here.
	/// </summary>
	public class Mesh : Object
	{
	}
}
