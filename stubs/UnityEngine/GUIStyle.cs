// Stand-in for the Unity engine (3.x API): GUIStyle. Nothing here draws, so it holds nothing.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The look of a GUI control.
	/// </summary>
	[Serializable]
	public class GUIStyle
	{
	}
}
