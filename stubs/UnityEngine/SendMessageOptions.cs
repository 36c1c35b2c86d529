// Stand-in for the Unity engine (3.x API): SendMessageOptions.
namespace UnityEngine
{
	/// <summary>
	/// Whether a message that no script takes logs an error.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
