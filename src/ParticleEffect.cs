/*
 * Wraps a particle effect that is released through ParticleEffectManager.SetEffectUnused. The
 * Activate overloads attach it to a tile, a bone transform, a block object or a game object, or
 * place it free in the world with a duration; each then calls Enable to start the emitters,
 * activate the hierarchy and play the optional cue. Update releases the effect when its attached
 * tile goes inactive or its timer runs out. Deactivate reparents it under a given object and calls
 * Disable to switch it off.
 */
#define USER_DEBUG
using UnityEngine;

[AddComponentMenu("GameObjects/Particle Effect")]
public class ParticleEffect : MonoBehaviour
{
	Tile	mAttachTile;
	GameObject	mAttachObject;
	ParticleEmitter[]	mEmitters;
	
	public Vector3	Offset;
	public float	DefaultDuration = -1f;
	public bool ResetParticlesOnEnable = true;
	float	RemainingDuration = -1f;
	bool	mUseDuration = false;
	public string AudioCue = null;
	
	public bool OrientToGrid = false;
	
    void Awake()
	{
		// Emitters are cached once, including any on this object, so emitters added later are not
		// toggled.
		mEmitters = GetComponentsInChildren<ParticleEmitter>();
	}
    void Update()
	{
		// An effect attached to a tile is released as soon as that tile's object is deactivated.
		if(	mAttachTile != null &&
			mAttachTile.gameObject.active == false)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(this);
		}
		
		if(mUseDuration == true &&
			RemainingDuration > 0)
		{
			RemainingDuration -= Time.deltaTime;
		}
		if(	mUseDuration == true &&
			RemainingDuration <= 0)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(this);
		}
	}
	
	void Enable()
	{
		if(particleEmitter != null){particleEmitter.emit = true;}
		foreach(ParticleEmitter p in mEmitters)
		{
			if(p == null){continue;}
			p.emit = true;
			p.enabled = true;
			if(ResetParticlesOnEnable == true)
			{
				p.ClearParticles();
			}
		}
		gameObject.SetActiveRecursively(true);
		// A positive DefaultDuration starts a timer on every activation; the overloads that take a
		// duration overwrite it afterwards.
		if(DefaultDuration > 0)
		{
			SetDuration(DefaultDuration);
		}
		if(string.IsNullOrEmpty(AudioCue) == false)
		{
			AudioSourceCueManager.Singleton.GetCue(AudioCue, transform.position);
		}
	}
	
	void Disable()
	{
		if(particleEmitter != null){particleEmitter.emit = false;}
		foreach(ParticleEmitter p in mEmitters)
		{
			if(p == null){continue;}
			p.emit = false;
			p.enabled = false;
		}
		// Deactivating the hierarchy stops Update, and the timer is turned off, so an Update that
		// released the effect for its tile does not release it again for its timer.
		gameObject.SetActiveRecursively(false);
		RemainingDuration = -1f;
		mUseDuration = false;
	}
    public void Activate(Tile t)
	{
		mAttachTile = t;
		gameObject.transform.parent = t.transform;
		gameObject.transform.localPosition = Offset;
		if(OrientToGrid == false)
		{
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			// OrientToGrid copies the grid block's world rotation; otherwise the effect takes its
			// parent's rotation.
			gameObject.transform.eulerAngles = t.GameGrid.CampaignBlock.transform.eulerAngles;
		}
		mUseDuration = false;
		Enable();
	}
    public void Activate(Tile t, Transform attachObjectTransform, Vector3 attachOffset)
	{
		mAttachTile = t;
		gameObject.transform.parent = attachObjectTransform;
		gameObject.transform.localPosition = attachOffset;
		if(OrientToGrid == false)
		{
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			gameObject.transform.eulerAngles = t.GameGrid.CampaignBlock.transform.eulerAngles;
		}
		mUseDuration = false;
		Enable();
	}
    public void Activate(BlockObject bObj)
	{
		mAttachObject = bObj.gameObject;
		gameObject.transform.parent = bObj.transform;
		gameObject.transform.localPosition = Offset;
		if(OrientToGrid == false)
		{
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			gameObject.transform.eulerAngles = bObj.GameGrid.CampaignBlock.transform.eulerAngles;
		}
		mUseDuration = false;
		Enable();
	}
    public void Activate(GameObject attachObject)
	{
		mAttachObject = attachObject;
		gameObject.transform.parent = mAttachObject.transform;
		gameObject.transform.localPosition = Offset;
		if(OrientToGrid == false)
		{
			gameObject.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			gameObject.transform.eulerAngles = GridManager.Singleton.CurrentBlock.transform.eulerAngles;
		}
		mUseDuration = false;
		Enable();
	}
    public void Activate(Vector3 playLocation, float duration)
	{
		gameObject.transform.parent = null;
		gameObject.transform.position = playLocation + Offset;
		Enable();
		// This overwrites any DefaultDuration timer set by Enable, so a duration of 0 or less
		// means no timer; for example, duration 0 with DefaultDuration 2 never times out.
		RemainingDuration = duration;
		if(OrientToGrid == true)
		{
			gameObject.transform.eulerAngles = GridManager.Singleton.CurrentBlock.transform.eulerAngles;
		}
		if(duration > 0)
		{
			mUseDuration = true;
		}
		else
		{
			mUseDuration = false;
		}
	}
    public void Activate(Vector3 playLocation, float duration, Quaternion rotation)
	{
		gameObject.transform.parent = null;
		gameObject.transform.position = playLocation + Offset;
		gameObject.transform.rotation = rotation;
		Enable();
		RemainingDuration = duration;
		if(duration > 0)
		{
			mUseDuration = true;
		}
		else
		{
			mUseDuration = false;
		}
	}
	
	public void SetDuration(float duration)
	{
		RemainingDuration = duration;
		mUseDuration = true;
	}
	
	public void Deactivate(GameObject attachObject)
	{
		// Clearing the attachments stops Update from watching the old tile.
		mAttachTile = null;
		mAttachObject = null;
		gameObject.transform.parent = attachObject.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.position = Vector3.zero;
		gameObject.transform.localEulerAngles = Vector3.zero;
		Disable();
	}
}
