using System;
using UnityEngine;

[AddComponentMenu("Tile/Tile Infection")]
public class TileInfection : MonoBehaviour
{
    // We'll cache our outside tile reference.
    public Tile Tile = null;

    // Allows this TileInfection to ignore the infection cap, ignoring the max number of neighbors that can be infected.
    public bool IgnoreInfectorCap = false;
    
    // Struggle animation to play depending on which direction we are trying to infect
    public AnimationClip SouthStruggle;
    public AnimationClip NorthStruggle;
    public AnimationClip EastStruggle;
    public AnimationClip WestStruggle;

    //Renderer to magenta tint
    public Renderer Renderer = null;
    public Material InfectingMaterial = null;
    private Material mDefaultMaterial = null;
    
    //Tile Infection parameters
    public float InfectionCountdownTime = -1.0f;
    public float InfectionCountdownTimeMin = -1.0f;
    public float InfectionCountdownTimeMax = -1.0f;

    //Infection Time
    public float InfectionMinTime = -1.0f;
    public float InfectionMaxTime = -1.0f;

    public float InfectionDamage = 0;
    public string InfectionDamageType = string.Empty;
    private string mInfectionDamageTypeOverride = null;
    public string InfectionDamageTypeOverride
    {
        get
        {
            return mInfectionDamageTypeOverride;
        }
        set
        {
            mInfectionDamageTypeOverride = value;
        }

    }

    //Infection Timer Based Off Cursor Moves
    public int InfectionMoveCountMin = -1;
    public int InfectionMoveCountMax = -1;

    //Infection Replace Tile Types
    public string InfectionReplaceTileType = string.Empty;

    // Count Down Based Tile Replacement
    public AnimationClip CountdownAnimation;
    public string CountdownParticleEffectName;
    private bool mParticlePlaying = false;
    private ParticleEffect mParticleInstance;
    public string CountdownBeginAudioCue;

    public InfectOtherEvent[] InfectOtherEvents;

    //Invader Variables
    private bool mIsDefaultMaterial = true;
    private bool mCanInvade = false;
    private bool mInfectionPaused = false;
    public bool CanInfectWhileCameraMoves = true;

    //Invasion timing
    private float mInvadeTime = 0.0f;
    private int mInvadeMoves = 0;
    
    //Invade Countdown Variables
    private float mInvadeCountdownTime;
    
    //Infect target tile
    private int mInfectIndex = -1;
    
    //Infect direction
    private InfectDirection mInfectDirection = InfectDirection.None;

    //Infection pause state
    public bool InfectionPaused
    {
        get
        {
            return mInfectionPaused;
        }
        set
        {
            mInfectionPaused = value;
        }
    }

	//initialization
    void Awake()
    {
		//Cache the Tile component.
        if(Tile == null)
        {
            Tile = GetComponent<Tile>();
        }
        
		//Caches the renderer and the default material on the gameObject.
        Renderer = GetComponentInChildren<Renderer>();
        if(Renderer != null)
        {
            mDefaultMaterial = Renderer.sharedMaterial;
        }

        //Inverse caching
        InfectOtherEvents = GetComponentsInChildren<InfectOtherEvent>();
    }

	/// <summary>
	/// Per frame infection update - counts down the invasion and
	/// infects the neighbor in the chosen direction.
	/// </summary>
	void Update()
	{
		if(CanInfectWhileCameraMoves == false && CameraDolly.Singleton.Moving == true)
		{
			return;
		}
        
        if (!GridManager.Singleton.CanGridUpdate())
            return;
        
        // If we're already dead, don't update
        if (Tile.GetCurrentHealth() <= 0)
        {
            return;
        }

        //Infection is paused
        if (InfectionPaused == true)
        {
            return;
        }

        // If we don't want to invade or we're not even in the grid - disregard update.
        if (mCanInvade == false || Tile.GridIndex < 0)
        {
            return;
        }

        if (Tile.ActiveEvent is InfectOtherEvent)
        {
            return;
        }

        // Make sure we can still infect our target
        if (mInvadeMoves <= 0 && mInvadeTime <= 0 && mInfectDirection != InfectDirection.None && Tile.GameGrid.CanInfectDirection(this, mInfectDirection) == false)
        {
            // We can't infect our target - Reset our invasion
            ResetInvasionTime();
            return;
        }

        // Invading logic - if infected we don't do this
        if (mInvadeTime > 0 && mInvadeMoves <= 0)
        {
            mInvadeTime -= Time.deltaTime;
        }

        //Invade target is out of time and we're runing our invasion event.
        if (mInvadeTime <= 0 && mInvadeMoves <= 0 && Tile.GameGrid.InfectionAllowed(this))
        {
            // If no infect direction has been chosen yet
            if (mInfectDirection == InfectDirection.None)
            {
                // Query the grid to find the new direction
                mInfectDirection = Tile.GameGrid.GetInfectDirection(this);

                // No valid target just return - do not go into an infinite loop
                if (mInfectDirection == InfectDirection.None)
                {
                    // Reset and try again
                    ResetInvasionTime();
                    return;
                }
            }

            //Don't play animation or resest states if already playing a struggle animation
            if (Tile.ActiveEvent == null && !Tile.CurrentAnimation.Contains("struggle"))
            {
                // The target may be null at a grid edge, so each case guards it before marking it.
                Tile tempTarget = Tile.GameGrid.GetTileAtDirectionIndex(Tile.GridIndex, mInfectDirection);
                switch (mInfectDirection)
                {
                    case InfectDirection.Up:
                        if (NorthStruggle != null)
                        {
                            Tile.PlayAnimation(NorthStruggle, true);
                            Tile.TileState = TileState.StruggleAttackN;
                        }

                        if (tempTarget != null && tempTarget.ActiveEvent == null)
                        {
                            tempTarget.SetTargetOfInvasion(InfectDirection.Up);
                        }
                        break;

                    case InfectDirection.Down:
                        if (SouthStruggle != null)
                        {
                            Tile.PlayAnimation(SouthStruggle, true);
                            Tile.TileState = TileState.StruggleAttackS;
                        }

                        if (tempTarget != null && tempTarget.ActiveEvent == null)
                        {
                            tempTarget.SetTargetOfInvasion(InfectDirection.Down);
                        }
                        break;

                    case InfectDirection.Left:
                        if (WestStruggle != null)
                        {
                            Tile.PlayAnimation(WestStruggle, true);
                            Tile.TileState = TileState.StruggleAttackW;
                        }

                        if (tempTarget != null && tempTarget.ActiveEvent == null)
                        {
                            tempTarget.SetTargetOfInvasion(InfectDirection.Left);
                        }
                        break;

                    case InfectDirection.Right:
                        if (EastStruggle != null)
                        {
                            Tile.PlayAnimation(EastStruggle, true);
                            Tile.TileState = TileState.StruggleAttackE;
                        }

                        if (tempTarget != null && tempTarget.ActiveEvent == null)
                        {
                            tempTarget.SetTargetOfInvasion(InfectDirection.Right);
                        }
                        break;

                    default:
                        break;
                }
            }
            
            //invasion countdown timer effect.
            if (mInvadeCountdownTime > 0)
            {
                mInvadeCountdownTime -= Time.deltaTime;
            }

            if(mIsDefaultMaterial == true && InfectingMaterial != null)
            {
                //Set new material
                Renderer.sharedMaterial = InfectingMaterial;
                mIsDefaultMaterial = false;
            }

            // The particle and calls are gated by mParticlePlaying so they happen once per
            // invasion cycle.
            if(mParticlePlaying == false && CountdownParticleEffectName != string.Empty)
            {
                mParticlePlaying = true;
                mParticleInstance = ParticleEffectManager.Singleton.GetEffect(CountdownParticleEffectName, Tile);

                //Doing help me infected tile
                Tile infectedTile = GridManager.Singleton.CurrentGrid.GetTileAtDirectionIndex(Tile.GridIndex, mInfectDirection);
                if(infectedTile != null)
                {
                    if(infectedTile.TileType == "ScienceTile")
                    {
                        PlayerStatus.Singleton.PlayHelpMeFemale(infectedTile.gameObject);
                    }
                    else
                    {
                        PlayerStatus.Singleton.PlayHelpMeMale(infectedTile.gameObject);
                    }

                }
                
                if(!string.IsNullOrEmpty(CountdownBeginAudioCue))
                {
                    //Get the audio effect from the pool
                    AudioSourceCueManager.Singleton.GetCue(CountdownBeginAudioCue, gameObject);
                }
            }
        }

        // Invasion event updating
        if (mInvadeMoves <= 0 && mInvadeTime <= 0 && mInvadeCountdownTime < 0)
        {
            // Play the infection cyclical animation and start damaging
            bool infectAdjTile = true;
            // The first InfectOtherEvent matching the direction or All runs, and the grid
            // infection is skipped.
            foreach (InfectOtherEvent infectE in InfectOtherEvents)
            {
                if (infectE.InfectDirection == mInfectDirection || infectE.InfectDirection == InfectDirection.All)
                {
                    if (infectE.InfectDirection == InfectDirection.All)
                    {
                        // An All event is told which direction to use, since it does not carry
                        // one.
                        infectE.RequestDirection = mInfectDirection;
                    }
                    infectE.DoEvent();
                    infectAdjTile = false;
                    break;
                }
            }
            if (infectAdjTile)
            {
                Tile.GameGrid.InfectNeighbors(this);
                // Direct grid infection resets the cycle immediately; the event path leaves the
                // reset to the event itself.
                ResetInvasionTime();
            }
        }
	}

    public void ResetTileComponent()
    {
        // Reset infection timer values
        ResetInvasionTime();

        //Clear any infection damage type override
        mInfectionDamageTypeOverride = string.Empty;
    }
    
    public bool HasInfectionDirection(InfectDirection dir)
    {
        foreach (InfectOtherEvent e in InfectOtherEvents)
        {
            // Any All event answers yes for every direction.
            if (e.InfectDirection == InfectDirection.All)
            {
                return true;
            }
            else if (e.InfectDirection == dir)
            {
                return true;
            }
        }
        return false;
    }

    // Determine if this tile can infect the neighbor in question
    public bool TestInfection(Tile target, InfectDirection tempDirection)
    {
        // Infection is only allowed along the direction this tile has already chosen.
        if (mInfectDirection == tempDirection)
        {
            return true;
        }

        return false;
    }
    
    // Reset the counter and begin the infection timer all over again
    public void ResetInvasionTime()
    {
        mInfectDirection = InfectDirection.None;
        mInfectIndex = -1;

        // Unpause infection
        InfectionPaused = false;

        //reset material to nontinted
        if (mIsDefaultMaterial == false)
        {
            mIsDefaultMaterial = true;
            Renderer.sharedMaterial = mDefaultMaterial;
        }

        //invasion timer effect
        if (InfectionMoveCountMin > 0 && InfectionMoveCountMax > 0)
        {
            // The int Range excludes its upper bound, hence the +1: Min 2 and Max 4 gives 2, 3 or
            // 4 moves.
            mInvadeMoves = UnityEngine.Random.Range(InfectionMoveCountMin, InfectionMoveCountMax + 1);
            mInvadeCountdownTime = InfectionCountdownTime;

            //Were randomizing the countdown time so set it to greater than zero!
            if (InfectionCountdownTimeMin > 0 && InfectionCountdownTimeMax > 0)
            {
                // Example: Min 1 and Max 3 with a roll of 0.5 gives 2 seconds.
                mInvadeCountdownTime = UnityEngine.Random.Range(0f, 1f) * (InfectionCountdownTimeMax - InfectionCountdownTimeMin) + InfectionCountdownTimeMin;
            }
        }
        else if (InfectionMinTime > 0 && InfectionMaxTime > 0)
        {
            float randomTime = UnityEngine.Random.value;
            // Example: Min 4 and Max 10 with a roll of 0.25 gives 5.5 seconds.
            mInvadeTime = (randomTime) * (InfectionMaxTime - InfectionMinTime) + InfectionMinTime;
            
            //Reset original countdown timer
            mInvadeCountdownTime = InfectionCountdownTime;

            //Were randomizing the countdown time so set it to greater than zero!
            if (InfectionCountdownTimeMin > 0 && InfectionCountdownTimeMax > 0)
            {
                mInvadeCountdownTime = UnityEngine.Random.value
                    * (InfectionCountdownTimeMax - InfectionCountdownTimeMin) + InfectionCountdownTimeMin;
            }
        }
        else
        {
            //infection time unset
            mInvadeTime = InfectionCountdownTime;

            //Were randomizing the countdown time so set it to greater than zero!
            if (InfectionCountdownTimeMin > 0 && InfectionCountdownTimeMax > 0)
            {
                mInvadeTime = UnityEngine.Random.value *
                    (InfectionCountdownTimeMax - InfectionCountdownTimeMin) + InfectionCountdownTimeMin;
            }

            mInvadeCountdownTime = -1.0f;
        }

        // Search for infection conditions and set mCanInvade if one exists
        if (mInvadeTime > 0 || mInvadeMoves > 0)
        {
            mCanInvade = true;
        }
        
        // Destroy any happy particles
        if (mParticlePlaying == true)
        {
            mParticlePlaying = false;
            // The particle is released so a fresh one can be taken next cycle.
            ParticleEffectManager.Singleton.SetEffectUnused(mParticleInstance);
        }
    }

    public InfectDirection InfectDirection
    {
        get { return mInfectDirection; }
        set { mInfectDirection = value; }
    }

    public int InfectIndex
    {
        get { return mInfectIndex; }
        set { mInfectIndex = value; }
    }

	//pass in seconds delay
	public void SetInfectionTime(float time)
	{
        mInvadeTime = time;
	}

	//pass in number of moves for any given block
	public void SetInfectionMoves(int numMoves)
	{
        mInvadeMoves = numMoves;
	}
	
	public void UpdatePlayerActions(int numActions)
	{
        //Move timer 
        if (!mCanInvade || Tile.GridIndex < 0 || mInfectionPaused)
        {
            return;
        }

        // Moves can go negative; any value at or below zero counts as due.
        mInvadeMoves -= numActions;

        // Make sure we can still infect our target
        // This test doesn't need to occur in update loop because time doesn't matter for this infect type
        if (mInvadeMoves <= 0 && Tile.GameGrid.InfectionAllowed(this) == false)
        {
            // We can't infect our target - Reset our invasion
            ResetInvasionTime();
        }
	}
}
