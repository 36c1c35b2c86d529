// Stand-in for the Unity engine (3.x API): YieldInstruction, the base of what a coroutine can wait on.
namespace UnityEngine
{
	/// <summary>
	/// Something a coroutine yields to wait on.
	/// </summary>
	public class YieldInstruction
	{
	}
}
