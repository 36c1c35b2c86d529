// Stand-in for the Unity engine (3.x API): Material.
namespace UnityEngine
{
	/// <summary>
	/// A material asset; only its name matters here.
	/// </summary>
	public class Material : Object
	{
	}
}
