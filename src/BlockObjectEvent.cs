using UnityEngine;
using System.Collections;

/// <summary>
/// A named reaction of a block object, on the object or one of its children. DoEvent plays the
/// event's clips one after another and then calls Callback.
/// </summary>
[AddComponentMenu("Block Objects/Block Object Event")]
public class BlockObjectEvent : MonoBehaviour
{
	public string EventName;
	public AnimationClip[] EventAnimations;

	private EventCompleteCallback mCallback;

	public EventCompleteCallback Callback
	{
		get { return mCallback; }
		set { mCallback = value; }
	}

	public virtual void DoEvent()
	{
		StartCoroutine(PlayEvent());
	}

	IEnumerator PlayEvent()
	{
		if (EventAnimations != null)
		{
			foreach (AnimationClip clip in EventAnimations)
			{
				animation.Play(clip.name);
				while (animation.isPlaying)
				{
					yield return null;
				}
			}
		}

		if (mCallback != null)
		{
			mCallback();
		}
	}
}
