using UnityEngine;

public class TextSlideEvent : MonoBehaviour
{
	public float StartDelay;
	public AudioClip StartClip;
	public AudioClip SlamClip;
	
	public float SlamFrameNumber;
	public AnimationClip AnimClip;
	
	/// <summary>
	/// The pair of events is added to the shared clip once, by the first instance to start, and
	/// is kept when the scene is loaded again.
	/// </summary>
	void Start()
	{
		if (AnimClip == null) return;
		
		string eventKey = AnimClip.name + "_TextSlideEvent";
		if (TileEventAnimationManager.Singleton.AnimationAdded(eventKey)) return;
		TileEventAnimationManager.Singleton.AddAnimation(eventKey);
		
		AnimationEvent slamEvent = new AnimationEvent();
		slamEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
		// Frame numbers are turned into seconds: frame 12 at 24 fps gives an event at 0.5 s.
		slamEvent.time = SlamFrameNumber * (1.0f / AnimClip.frameRate);
		slamEvent.functionName = "SlamFinish";
		AnimClip.AddEvent(slamEvent);
		
		AnimationEvent startEvent = new AnimationEvent();
		startEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
		startEvent.time = StartDelay * (1.0f / AnimClip.frameRate);
		startEvent.functionName = "SlamStart";
		AnimClip.AddEvent(startEvent);
	}

	public void SlamStart()
	{
		gameObject.audio.PlayOneShot(StartClip);
	}
	
	public void SlamFinish()
	{
		audio.PlayOneShot(SlamClip);
	}
}
