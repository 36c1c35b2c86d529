// Stand-in for the Unity engine (3.x API): AudioClip.
namespace UnityEngine
{
	/// <summary>
	/// A sound asset: only its name and length in seconds.
	/// </summary>
	public class AudioClip : Object
	{
		[SerializeField]
		float mLength;

		/// <summary>
		/// Seconds; settable so a placeholder clip can be given a length.
		/// </summary>
		public float length
		{
			get { return mLength; }
			set { mLength = value; }
		}
	}
}
