using UnityEngine;

/// <summary>
/// A prop driven by an invader's progress. Frame 0 puts it in its start pose; the invader link
/// whose AnimationFrameNumber equals ControlFrame performs ControlType.
/// </summary>
[AddComponentMenu("Block Objects/Invader Controlled Object")]
public class InvaderControlledObject : MonoBehaviour
{
	public InvaderControlType ControlType;
	public int ControlFrame;
	public string ScriptName;

	public void InvaderUpdate(GameGrid grid, int frame)
	{
		if (frame == 0)
		{
			// The start pose is the opposite of the action.
			switch (ControlType)
			{
				case InvaderControlType.ObjectEnable:
					gameObject.SetActiveRecursively(false);
					break;

				case InvaderControlType.ObjectDisable:
					gameObject.SetActiveRecursively(true);
					break;

				case InvaderControlType.AnimationPlay:
					if (animation)
						animation.Stop();
					break;

				case InvaderControlType.AnimationStop:
					if (animation)
						animation.Play();
					break;
			}
			return;
		}

		if (frame != ControlFrame)
		{
			return;
		}

		switch (ControlType)
		{
			case InvaderControlType.ObjectEnable:
				gameObject.SetActiveRecursively(true);
				break;

			case InvaderControlType.ObjectDisable:
				gameObject.SetActiveRecursively(false);
				break;

			case InvaderControlType.AnimationPlay:
				if (animation)
					animation.Play();
				break;

			case InvaderControlType.AnimationStop:
				if (animation)
					animation.Stop();
				break;

			case InvaderControlType.Script:
				gameObject.SendMessage(ScriptName, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}
}
