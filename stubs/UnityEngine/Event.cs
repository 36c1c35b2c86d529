// Stand-in for the Unity engine (3.x API): Event, the input event an OnGUI pass handles.
namespace UnityEngine
{
	/// <summary>
	/// The event of the current OnGUI pass: a mouse press or release, a key, or the repaint.
	/// </summary>
	public sealed class Event
	{
		private static Event mCurrent;
		private EventType mType;
		private KeyCode mKeyCode;
		internal char mCharacter;

		internal Event(EventType type, KeyCode keyCode, char character)
		{
			mType = type;
			mKeyCode = keyCode;
			mCharacter = character;
		}

		/// <summary>
		/// The event being handled; null outside OnGUI.
		/// </summary>
		public static Event current
		{
			get { return mCurrent; }
			internal set { mCurrent = value; }
		}

		public EventType type
		{
			get { return mType; }
		}

		public KeyCode keyCode
		{
			get { return mKeyCode; }
		}

		/// <summary>
		/// Marks the event handled, so later controls ignore it.
		/// </summary>
		internal void Use()
		{
			mType = EventType.Used;
		}
	}
}
