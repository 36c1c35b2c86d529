using UnityEngine;

/// <summary>
/// Objects toggled when an invader's clip reaches AnimationFrameNumber, like CaptureLinkObject does
/// for captures.
/// </summary>
[System.Serializable]
public class InvaderLinkObject
{
	public int AnimationFrameNumber;
	public GameObject[] LinkedDisableObjects;
	public GameObject[] LinkedEnableObjects;
	public string[] EnableCues;

	public void LinkEnabled()
	{
		foreach (GameObject obj in LinkedDisableObjects)
		{
			obj.SetActiveRecursively(false);
		}

		foreach (GameObject obj in LinkedEnableObjects)
		{
			obj.SetActiveRecursively(true);

			if (obj.audio != null)
			{
				obj.audio.Play();
			}
		}

		// Cues are attached to the current block's object, not to the linked objects.
		foreach (string cue in EnableCues)
		{
			AudioSourceCueManager.Singleton.GetCue(cue, GridManager.Singleton.CurrentBlock.gameObject);
		}
	}

	/// <summary>
	/// Puts the objects in their layout from before the link fired.
	/// </summary>
	public void ForceDisable()
	{
		foreach (GameObject obj in LinkedDisableObjects)
		{
			obj.SetActiveRecursively(true);
		}

		foreach (GameObject obj in LinkedEnableObjects)
		{
			obj.SetActiveRecursively(false);
		}
	}
}
