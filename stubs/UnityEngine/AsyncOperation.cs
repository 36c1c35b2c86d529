// Stand-in for the Unity engine (3.x API): AsyncOperation, the handle of Application.LoadLevelAsync.
namespace UnityEngine
{
	/// <summary>
	/// A background level load; a coroutine that yields it resumes once it is done.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction
	{
		private bool mIsDone;

		public bool isDone
		{
			get { return mIsDone; }
			internal set { mIsDone = value; }
		}
	}
}
