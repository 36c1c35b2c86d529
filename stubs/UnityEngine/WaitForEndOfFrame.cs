// Stand-in for the Unity engine (3.x API): WaitForEndOfFrame.
namespace UnityEngine
{
	/// <summary>
	/// Resumes a coroutine at the end of the frame, after OnGUI.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
