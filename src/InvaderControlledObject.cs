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
		// Frame 0 does the opposite of the action, as the start pose.
		bool startPose = frame == 0;
		if (!startPose && frame != ControlFrame)
		{
			return;
		}

		switch (ControlType)
		{
			case InvaderControlType.ObjectEnable:
			case InvaderControlType.ObjectDisable:
				gameObject.SetActiveRecursively((ControlType == InvaderControlType.ObjectEnable) != startPose);
				break;

			case InvaderControlType.AnimationPlay:
			case InvaderControlType.AnimationStop:
				if (animation && (ControlType == InvaderControlType.AnimationPlay) != startPose)
					animation.Play();
				else if (animation)
					animation.Stop();
				break;

			case InvaderControlType.Script:
				if (!startPose)
					gameObject.SendMessage(ScriptName, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}
}
