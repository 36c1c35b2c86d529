/*
 * Drives a block object that sweeps across the grid by playing an animation, destroying the tiles
 * its trigger touches and queuing them for respawn. StartBody adds animation events to the clip,
 * once per key: one at the clip's end that calls InvasionAnimationComplete, and one per link
 * object at its frame that calls InvaderLink. ResetObject restores state and rewinds the clip.
 * UpdateBody then waits out Delay and starts the animation, and EnterStart fires the audio cues
 * and any timeline. Activated raises the campaign block's NumActiveInvaders count, and
 * EnterComplete lowers it when the sweep ends.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Block Objects/Invading Object")]
public class InvadingObject : BlockObject 
{
	public Animation InvadingAnimation;
	public AnimationClip InvadingClipOverride;
	public Material InvaderMaterialOriginal;
	public Material RotatingMaterials;
	public Material InvaderMaterialSwap;
	public AudioClip StartAudioClip;
	public AudioClip EndAudioClip;
	public string[] AudioCues;
	public string StartCueName;
	public GameObject StartCueAttach;
	public InvaderLinkObject[] InvaderLinkObjects;
	public InvaderControlledObject[] ControlledObjects;
	public int[] TileIgnoreDamageIndexes;
	private bool mActivated;
	public float Delay;
	/// <summary>
	/// Counts down from Delay in UpdateBody and is reset to Delay by StartBody and ResetObject.
	/// </summary>
	private float RemainingDelay;
	public string InvaderType;
	private bool mEntering;
	private bool mEnterComplete;
	public GameObject[] LinkedGameObjects;
	public string ParticleEffectName;
	public GameObject ParticleEffectAttachObject;
	public float ParticlePlayDuration;
	private bool mParticlePlaying;
	private ParticleEffect mActiveParticle;
	public Vector3 BlastOffset = new Vector3(-0.5f, 0f, 0f);
	public float BlastForce = 400f;
	public string[] IgnoreTileTypes;
	/// <summary>
	/// Index of the next InvaderLinkObjects entry that InvaderLink enables; it is reset to 0 when
	/// activation turns on.
	/// </summary>
	private int mCurrentLink;
	public bool StartActivated = true;
	public bool LoopingAudio = true;
	public string TileReplaceType = "InvisibleWildcard";
	public bool ApplyBlastForce = true;
	/// <summary>
	/// Time of the last handled InvaderLink call, so several calls at the same Time.time enable
	/// only one link; -1 means none yet.
	/// </summary>
	private float mLastTime = -1f;
	
	public bool Activated
	{
		get
		{
			return mActivated;
		}
		set
		{
			// Particle, audio and material swap run on every set to true, even when already
			// active; only the counter and link reset need a false-to-true change.
			bool wasActivated = mActivated;
			mActivated = value;
			
			if(mActivated && ParticleEffectName != string.Empty)
			{
				mParticlePlaying = true;
				if(ParticleEffectAttachObject != null)
				{
					mActiveParticle = ParticleEffectManager.Singleton.GetEffect(ParticleEffectName, ParticleEffectAttachObject);
				}
				else
				{
					mActiveParticle = ParticleEffectManager.Singleton.GetEffect(ParticleEffectName, gameObject);
				}
				
				// A positive duration releases the effect after that many seconds; otherwise
				// EnterComplete or ResetObject releases it.
				if(ParticlePlayDuration > 0f)
				{
					StartCoroutine(ParticleTimerCoroutine());
				}
			}
			
			RotatingMaterial rotatingMaterial = GetComponent<RotatingMaterial>();
			if(rotatingMaterial != null)
			{
				// The rotating material runs only while the invader is inactive.
				rotatingMaterial.Enabled = !mActivated;
			}
			
			if(mActivated && InvaderMaterialSwap != null)
			{
				MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
				if(meshRenderer)
				{
					meshRenderer.sharedMaterial = InvaderMaterialSwap;
				}
				
				SkinnedMeshRenderer skinnedRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
				if(skinnedRenderer)
				{
					skinnedRenderer.sharedMaterial = InvaderMaterialSwap;
				}
			}
			
			if(LoopingAudio && mActivated && audio != null)
			{
				audio.Play();
			}
			
			if(mActivated && StartAudioClip && audio != null)
			{
				audio.PlayOneShot(StartAudioClip);
			}
			
			// ResetObject sets false before StartActivated so that this branch runs once per reset
			// when StartActivated is true.
			if(mActivated && !wasActivated)
			{
				mGameGrid.CampaignBlock.NumActiveInvaders++;
				mCurrentLink = 0;
				
				foreach(InvaderLinkObject linkObject in InvaderLinkObjects)
				{
					linkObject.ForceDisable();
				}
				
				foreach(InvaderControlledObject controlledObject in ControlledObjects)
				{
					// Controlled objects are put at frame 0 before any link fires.
					controlledObject.InvaderUpdate(mGameGrid, 0);
				}
			}
			
			// Runs on every set, including deactivation; ResetObject shows these objects again
			// afterwards.
			foreach(GameObject linkedObject in LinkedGameObjects)
			{
				linkedObject.SetActiveRecursively(false);
			}
		}
	}
	
	void EnterStart()
	{
		if(mActivated && AudioCues != null && AudioCues.Length > 0)
		{
			if(StartCueAttach == null)
			{
				foreach(string cue in AudioCues)
				{
					AudioSourceCueManager.Singleton.GetCue(cue, gameObject);
				}
			}
			else
			{
				foreach(string cue in AudioCues)
				{
					AudioSourceCueManager.Singleton.GetCue(cue, StartCueAttach);
				}
			}
		}
		
		if(mActivated && !string.IsNullOrEmpty(StartCueName))
		{
			if(StartCueAttach == null)
			{
				AudioSourceCueManager.Singleton.GetCue(StartCueName, gameObject);
			}
			else
			{
				AudioSourceCueManager.Singleton.GetCue(StartCueName, StartCueAttach);
			}
		}
		
		CinematicTimelineObject timeline = GetComponent<CinematicTimelineObject>();
		if(timeline != null)
		{
			timeline.BeginTimeline();
		}
	}
	
	public bool EnterComplete
	{
		get
		{
			return mEnterComplete;
		}
		set
		{
			// Repeated sets are ignored, so the counter drops once per completed sweep.
			if(mEnterComplete == value)
			{
				return;
			}
			
			mEnterComplete = value;
			
			if(mEnterComplete)
			{
				if(mParticlePlaying)
				{
					mParticlePlaying = false;
					ParticleEffectManager.Singleton.SetEffectUnused(mActiveParticle);
				}
				
				if(LoopingAudio && audio != null)
				{
					audio.Stop();
				}
				
				if(mGameGrid != null)
				{
					foreach(BlockScript blockScript in mGameGrid.BlockScripts)
					{
						if(blockScript == null)
						{
							continue;
						}
						// Each non-null block script in the grid is told that this invader
						// finished.
						blockScript.InvaderFinished(this);
					}
					
					mGameGrid.CampaignBlock.NumActiveInvaders--;
				}
			}
		}
	}
	
	IEnumerator ParticleTimerCoroutine()
	{
		yield return new WaitForSeconds(ParticlePlayDuration);
		
		// The flag keeps an effect that EnterComplete or ResetObject already released from being
		// released again.
		if(mParticlePlaying)
		{
			mParticlePlaying = false;
			ParticleEffectManager.Singleton.SetEffectUnused(mActiveParticle);
		}
	}
	
	protected override void StartBody()
	{
		base.StartBody();
		
		RemainingDelay = Delay;
		
		if(InvadingAnimation == null)
		{
			InvadingAnimation = GetComponent<Animation>();
			if(InvadingAnimation == null)
			{
				Debug.LogError("Invader does not have an animation and cannot find one - " + name);
			}
		}
		
		// An error is logged when neither the animation's default clip nor an override clip
		// exists.
		if(InvadingAnimation && InvadingAnimation.clip == null && !InvadingClipOverride)
		{
			Debug.LogError("Invader does not have a default animation clip or overriding anim clip - " + name);
		}
		
		if(InvadingClipOverride != null)
		{
			// The key joins clip name and object name, and the manager records it, so a later
			// StartBody does not add the event to the clip again.
			string eventKey = InvadingClipOverride.name + "_" + gameObject.name + "_InvadingObject_InvasionAnimationComplete";
			if(!TileEventAnimationManager.Singleton.AnimationAdded(eventKey))
			{
				AnimationEvent completeEvent = new AnimationEvent();
				completeEvent.functionName = "InvasionAnimationComplete";
				completeEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
				// Placed at the clip length so that it fires on the clip's last frame.
				completeEvent.time = InvadingClipOverride.length;
				InvadingClipOverride.AddEvent(completeEvent);
				TileEventAnimationManager.Singleton.AddAnimation(eventKey);
			}
		}
		else
		{
			string eventKey = InvadingAnimation.clip.name + "_" + gameObject.name + "_InvadingObject_InvasionAnimationComplete";
			if(!TileEventAnimationManager.Singleton.AnimationAdded(eventKey))
			{
				AnimationEvent completeEvent = new AnimationEvent();
				completeEvent.functionName = "InvasionAnimationComplete";
				completeEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
				completeEvent.time = InvadingAnimation.clip.length;
				InvadingAnimation.clip.AddEvent(completeEvent);
				TileEventAnimationManager.Singleton.AddAnimation(eventKey);
			}
		}
		
		int linkIndex = 0;
		foreach(InvaderLinkObject linkObject in InvaderLinkObjects)
		{
			if(InvadingClipOverride != null)
			{
				string linkKey = InvadingClipOverride.name + "_" + gameObject.name + "_InvadingObject_InvaderLink_" + linkIndex.ToString();
				if(!TileEventAnimationManager.Singleton.AnimationAdded(linkKey))
				{
					AnimationEvent linkEvent = new AnimationEvent();
					linkEvent.functionName = "InvaderLink";
					linkEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
					// Frame numbers become seconds: frame 30 at 60 fps gives 0.5 s.
					linkEvent.time = linkObject.AnimationFrameNumber * (1f / InvadingClipOverride.frameRate);
					InvadingClipOverride.AddEvent(linkEvent);
					TileEventAnimationManager.Singleton.AddAnimation(linkKey);
				}
			}
			else
			{
				string linkKey = InvadingAnimation.clip.name + "_" + gameObject.name + "_InvadingObject_InvaderLink_" + linkIndex.ToString();
				if(!TileEventAnimationManager.Singleton.AnimationAdded(linkKey))
				{
					AnimationEvent linkEvent = new AnimationEvent();
					linkEvent.functionName = "InvaderLink";
					linkEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
					linkEvent.time = linkObject.AnimationFrameNumber * (1f / InvadingAnimation.clip.frameRate);
					InvadingAnimation.clip.AddEvent(linkEvent);
					TileEventAnimationManager.Singleton.AddAnimation(linkKey);
				}
			}
			linkIndex++;
		}
	}
	
	protected override void UpdateBody()
	{
		base.UpdateBody();
		
		// Nothing advances while the camera dolly is moving.
		if(mGameGrid == null || CameraDolly.Singleton.Moving)
		{
			return;
		}
		
		// mEntering is set only by ResetObject and cleared by StopObject.
		if(!mEntering || !Activated)
		{
			return;
		}
		
		if(RemainingDelay > 0f)
		{
			// The delay counts down only while the grid may update, so it pauses along with the
			// grid.
			if(!GridManager.Singleton.CanGridUpdate())
			{
				return;
			}
			
			// With a Delay of 1.0 and 0.25 s frames, the count reaches zero on the fourth counting
			// frame and the animation starts in that same frame.
			RemainingDelay -= Time.deltaTime;
			if(RemainingDelay > 0f)
			{
				return;
			}
		}
		
		// The animation and cues restart whenever the animation isn't playing and the sweep hasn't
		// completed; the clip-end event normally sets EnterComplete first.
		if(!EnterComplete && !InvadingAnimation.isPlaying)
		{
			if(InvadingClipOverride != null)
			{
				InvadingAnimation.Play(InvadingClipOverride.name);
			}
			else
			{
				InvadingAnimation.Play();
			}
			EnterStart();
		}
	}
	
	public override void ResetObject(GameGrid grid)
	{
		GameGrid = grid;
		// The particle still playing is released before Activated fetches a new one.
		if(mParticlePlaying)
		{
			mParticlePlaying = false;
			ParticleEffectManager.Singleton.SetEffectUnused(mActiveParticle);
		}
		// Setting false first makes the next line see a false-to-true change.
		Activated = false;
		Activated = StartActivated;
		mLastTime = -1f;
		
		foreach(GameObject linkedObject in LinkedGameObjects)
		{
			linkedObject.SetActiveRecursively(true);
		}
		
		RemainingDelay = Delay;
		mEntering = false;
		mEnterComplete = false;
		
		if(InvaderMaterialOriginal != null)
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			if(meshRenderer)
			{
				meshRenderer.sharedMaterial = InvaderMaterialOriginal;
			}
			
			SkinnedMeshRenderer skinnedRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
			if(skinnedRenderer)
			{
				skinnedRenderer.sharedMaterial = InvaderMaterialOriginal;
			}
		}
		
		// Playing and then zeroing the time shows the first frame; StopAnimAfterUpdate stops the
		// animation at the end of this frame, so UpdateBody starts the sweep later.
		if(InvadingClipOverride != null)
		{
			InvadingAnimation.Play(InvadingClipOverride.name);
			InvadingAnimation[InvadingClipOverride.name].time = 0f;
		}
		else
		{
			InvadingAnimation.Play();
			InvadingAnimation[InvadingAnimation.clip.name].time = 0f;
		}
		
		StartCoroutine(StopAnimAfterUpdate());
		mEntering = true;
	}
	
	IEnumerator StopAnimAfterUpdate()
	{
		yield return new WaitForEndOfFrame();
		InvadingAnimation.Stop();
	}
	
	/// <summary>
	/// Target of the clip-end event added in StartBody.
	/// </summary>
	void InvasionAnimationComplete()
	{
		if(!EnterComplete)
		{
			EnterComplete = true;
		}
	}
	
	public override void StopObject()
	{
		mEntering = false;
	}
	
	/// <summary>
	/// Replays the sweep at once, skipping the delay, and clears EnterComplete without running its
	/// setter. A sweep that had ended counts as active again, as its next end lowers the count.
	/// </summary>
	public void ForcePlay()
	{
		if(mEnterComplete && mGameGrid != null)
		{
			mGameGrid.CampaignBlock.NumActiveInvaders++;
		}
		mEnterComplete = false;
		
		if(InvadingClipOverride != null)
		{
			InvadingAnimation.Play(InvadingClipOverride.name);
		}
		else
		{
			InvadingAnimation.Play();
		}
		EnterStart();
	}
	
	public void ForceInvaderComplete()
	{
		if(!EnterComplete)
		{
			EnterComplete = true;
		}
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		// Tiles are hit only during an active sweep that hasn't finished.
		if(!mEntering || !Activated || EnterComplete)
		{
			return;
		}
		
		Tile tile = collider.gameObject.GetComponent<Tile>();
		// Missing or already dead tiles are ignored.
		if(tile == null || tile.GetCurrentHealth() <= 0f)
		{
			return;
		}
		
		if(IgnoreTileTypes != null && IgnoreTileTypes.Length > 0)
		{
			foreach(string ignoreType in IgnoreTileTypes)
			{
				if(tile.TileType == ignoreType)
				{
					return;
				}
			}
		}
		
		if(TileIgnoreDamageIndexes != null && TileIgnoreDamageIndexes.Length > 0)
		{
			foreach(int ignoreIndex in TileIgnoreDamageIndexes)
			{
				if(tile.GridIndex == ignoreIndex)
				{
					// Tiles at the listed grid indexes take no damage but stop acting as triggers.
					collider.isTrigger = false;
					return;
				}
			}
		}
		
		Rigidbody body = collider.rigidbody;
		if(body != null && ApplyBlastForce)
		{
			body.isKinematic = false;
			body.useGravity = true;
			// The default offset, half a unit to the left, pushes the tile toward positive x.
			Vector3 blastPosition = collider.gameObject.transform.position + BlastOffset;
			// The explosion uses a fixed radius of 15 around the offset point.
			body.AddExplosionForce(BlastForce, blastPosition, 15f);
		}
		
		// The tile stops being a trigger and takes 10000 damage, tagged with InvaderType.
		collider.isTrigger = false;
		tile.AdjustHealth(-10000f, InvaderType);
		
		// Tiles with a negative grid index are not queued for respawn.
		if(TileReplaceType != string.Empty && tile.GridIndex >= 0)
		{
			mGameGrid.AddRespawnTile(tile.GridIndex, TileReplaceType);
		}
	}
	
	void Animation_HitCallback()
	{
		if(EndAudioClip && audio != null)
		{
			// The end clip plays once on top of any looping audio.
			audio.PlayOneShot(EndAudioClip);
		}
	}
	
	void InvaderLink()
	{
		if(mLastTime == Time.time)
		{
			return;
		}
		mLastTime = Time.time;
		
		// Link calls beyond the array only log warnings; ForcePlay doesn't reset mCurrentLink, so
		// a replay can reach this.
		if(mCurrentLink >= InvaderLinkObjects.Length)
		{
			Debug.LogWarning("Invalid InvaderLink - " + gameObject.name);
			Debug.LogWarning("Link num - " + mCurrentLink);
			return;
		}
		
		InvaderLinkObjects[mCurrentLink].LinkEnabled();
		
		foreach(InvaderControlledObject controlledObject in ControlledObjects)
		{
			if(controlledObject != null)
			{
				// Controlled objects receive the frame number of the link that just fired.
				controlledObject.InvaderUpdate(mGameGrid, InvaderLinkObjects[mCurrentLink].AnimationFrameNumber);
			}
		}
		
		mCurrentLink++;
	}
}
