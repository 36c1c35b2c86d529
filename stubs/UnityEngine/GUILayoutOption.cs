// Stand-in for the Unity engine (3.x API): GUILayoutOption.
namespace UnityEngine
{
	/// <summary>
	/// A size given to a GUILayout control: a width cap or a height.
	/// </summary>
	public sealed class GUILayoutOption
	{
		internal bool mIsWidth;
		internal float mValue;

		internal GUILayoutOption(bool isWidth, float value)
		{
			mIsWidth = isWidth;
			mValue = value;
		}
	}
}
