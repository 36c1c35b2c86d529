// Stand-in for the Unity engine (3.x API): WaitForFixedUpdate.
namespace UnityEngine
{
	/// <summary>
	/// Resumes a coroutine after the next FixedUpdate of all scripts.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
