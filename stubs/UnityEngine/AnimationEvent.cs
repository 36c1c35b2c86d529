// Stand-in for the Unity engine (3.x API): AnimationEvent.
namespace UnityEngine
{
	/// <summary>
	/// A message sent to the animated object when its clip passes <see cref="time"/>.
	/// </summary>
	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
	}
}
