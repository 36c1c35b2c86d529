/*
 * Moves the camera through an ordered list of transition points, one hop at a time, using the
 * camera dolly's completion callback to chain each hop. StartTransitionGroup resets the index,
 * begins any timeline on this object, and fires start events on the group and on each point.
 * BeginCameraMove then either snaps to the current point or starts a timed move toward it. Every
 * arrival advances mTransitionIndex and starts the next move. After the last point, that point
 * decides whether the grid manager finishes a block transition or moves on to the next group.
 */
using UnityEngine;

[AddComponentMenu("Transition/Camera Transition Group")]
public class CameraTransitionGroup : MonoBehaviour 
{
	public CameraTransitionObject PreviousTransition = null;
	public CameraTransitionObject[] Transitions;
	/// <summary>
	/// Index of the point the camera is heading to. StartTransitionGroup resets it so a reused
	/// group starts again from the first point.
	/// </summary>
	int mTransitionIndex = 0;
	
	public void StartTransitionGroup()
	{
		mTransitionIndex = 0;
		
		CinematicTimelineObject cto = GetComponent<CinematicTimelineObject>();
		if(cto != null)
		{
			cto.BeginTimeline();
		}
		
		CameraTransitionEvent cte = GetComponent<CameraTransitionEvent>();
		
		if(cte)
			cte.StartEvent();
		
		foreach(CameraTransitionObject cameraTransition in Transitions)
		{
			// Null slots in Transitions are skipped when firing start events.
			if(cameraTransition == null) continue;
			
			cte = cameraTransition.GetComponent<CameraTransitionEvent>();
			if(cte)
			{
				cte.StartEvent();
			}
				
		}
	}
	public void EndTransitionGroup()
	{
		CameraTransitionEvent cte = GetComponent<CameraTransitionEvent>();
		if(cte)
			cte.EndEvent();
		
		foreach(CameraTransitionObject cameraTransition in Transitions)
		{
			cte = cameraTransition.GetComponent<CameraTransitionEvent>();
			if(cte)
			{
				
				cte.EndEvent();
			}
		}
			
	}
	
	
	public void BeginCameraMove(bool snapFirst)
	{
		// The snap path places the camera at the current point instantly and calls
		// CameraMoveComplete directly. For example, with three points, the camera jumps to point
		// 0, the index becomes 1, and a timed move to point 1 starts at once.
		if(snapFirst)
		{
			CameraDolly.Singleton.CameraEndPositionInstant = Transitions[mTransitionIndex].transform.position;
			CameraDolly.Singleton.CameraEndRotationInstant = Transitions[mTransitionIndex].transform.eulerAngles;
			
			CameraMoveComplete();
			
		}
		else
		{
			CameraDolly.Singleton.CameraMoveTime = Transitions[mTransitionIndex].CameraMoveToTime;
			CameraDolly.Singleton.CameraEndPosition = Transitions[mTransitionIndex].transform.position;
			CameraDolly.Singleton.CameraEndRotation = Transitions[mTransitionIndex].transform.eulerAngles;
		
			// Registering the callback closes the loop: each arrival calls CameraMoveComplete,
			// which sets up the next move.
			CameraDolly.Singleton.CameraMoveCompleteCallback = CameraMoveComplete;
			
			PlayerStatus.Singleton.PlayBlockMoveClip();
		}
	}
	
	public void	CameraMoveComplete()
	{
		mTransitionIndex++;
		
		// Once the index passes the end, index minus one is the last point. For example, with
		// Length 3 the third arrival makes the index 3, and Transitions[2] is examined.
		if(mTransitionIndex >= Transitions.Length)
		{
			// end of the group!!
			CampaignBlock block;
			// In Campaign mode the CampaignBlock must sit on the last point itself; other modes
			// also search that point's children.
			if(GridManager.Singleton.GameModeType == GameModeType.Campaign)
			{
				block = Transitions[mTransitionIndex - 1].gameObject.GetComponent<CampaignBlock>();
			}
			else
			{
				block = Transitions[mTransitionIndex - 1].gameObject.GetComponentInChildren<CampaignBlock>();
			}
			
			// A block on the last point ends the block transition and plays the "NewBoard" cue on
			// the level listener. Without one, control passes to the next transition group.
			if(block)
			{
				// this is where we signal our transition (start the transition sequence).
				GridManager.Singleton.CityBlockTransitionComplete();
				AudioSourceCueManager.Singleton.GetCue("NewBoard",LevelAudioListener.Singleton.gameObject);
			}
			else
			{
				GridManager.Singleton.NextTransitionGroup();
			}
		}
		else
		{
		
			// Same setup as the timed branch of BeginCameraMove, now aimed at the next point.
			CameraDolly.Singleton.CameraMoveTime = Transitions[mTransitionIndex].CameraMoveToTime;
			CameraDolly.Singleton.CameraEndPosition = Transitions[mTransitionIndex].transform.position;
			CameraDolly.Singleton.CameraEndRotation = Transitions[mTransitionIndex].transform.eulerAngles;
		
			CameraDolly.Singleton.CameraMoveCompleteCallback = CameraMoveComplete;
			
			PlayerStatus.Singleton.PlayBlockMoveClip();
		}
	}
}
