/*
 * When its event animation completes, turns the tile into an offmap attacker. It copies its
 * inspector clips and types into a new OffmapInfectorData and targets the campaign cell closest to
 * SpawnPosition. It stores the spawn point in campaign-block local space and hands the data to
 * TileOffmapAggression, which places the tile and runs the attack.
 */
using System;
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/Enter To Offmap Attack")]
public class EnterToOffmapAttackEvent : TileEvent
{
	public Vector3 SpawnPosition;
	public string DamageType;
	public string TileReplaceType;
	
	public AnimationClip IdleClip;
	public AnimationClip TransitionClip;
	public AnimationClip BlockedIdleClip;
	public AnimationClip MoveClip;
	public AnimationClip AttackSuccessClip;
	public int AttackSuccessFrame;
    public AnimationClip AttackBlockedClip;
	
    override public string ToString()
    {
		return string.Format("EnterToOffmapAttackEvent: ObjectName={0}]", name);
    }

	protected override void EventAnimationCompleteBody()
    {
		// The guard comes before the base call, so an inactive event also skips the base
		// completion handling.
		if( TileObject.ActiveEvent != this ) { return; }
		
		base.EventAnimationCompleteBody ();

		int index = TileObject.GameGrid.CampaignBlock.GetClosestIndexToPosition( SpawnPosition );
		
		OffmapInfectorData data = new OffmapInfectorData();
		
		data.DamageType = DamageType;
		data.TileReplaceType = TileReplaceType;
		data.Index = index;
		
		data.IdleClip = IdleClip;
		data.IdleToMoveClip = TransitionClip;
		data.BlockedIdle = BlockedIdleClip;
		data.MoveClip = MoveClip;
		data.AttackSuccessClip = AttackSuccessClip;
		data.AttackSuccessFrame = AttackSuccessFrame;
		data.AttackBlockedClip = AttackBlockedClip;
		
		// InfectFromOffGrid draws Random.Range(-10, -9), which is always -10. That count is at or
		// below zero, so the attacker is enabled at once with no player moves to wait for.
		data.MinMoves = -10;
		data.MaxMoves = -10;
		
		// InfectFromOffGrid converts this back with TransformPoint of the same block, so the tile
		// lands at SpawnPosition relative to the block.
		data.Offset = TileObject.GameGrid.CampaignBlock.transform.InverseTransformPoint( SpawnPosition );
		data.Rotation = TileObject.transform.localEulerAngles;
		
		// TileSetUnused later passes this data index of -1 to StartOffmapRespawnCounter.
		TileObject.TileOffmapAggression.InfectFromOffGrid( data, -1 );
    }
}
