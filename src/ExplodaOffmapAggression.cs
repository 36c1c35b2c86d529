/*
 * Makes an offmap attack infect three cells in one column: the target index, plus the cells one
 * row above and below, found by subtracting and adding the column count. Each successful infection
 * is counted in LevelStats. Starting the swing spawns a particle at the attach bone, aimed along
 * its offset.
 */
using UnityEngine;

public class ExplodaOffmapAggression : TileOffmapAggression
{
	public Animation AnimTransform;
	public string StartSwingParticle;
	
	public SkeletonAttachData AttachPoint;
	
	protected override void AttackSuccess()
	{
		if (mOffmapAttackIndex < 0 || !UseCallback)
			return;
		
		if (Tile.GameGrid.InfectTile(mOffmapAttackIndex, 100f, DamageType, TileReplaceType))
			LevelStats.Singleton.AddOffmapInfect();
		
		if (Tile.GameGrid.InfectTile(mOffmapAttackIndex - Tile.GameGrid.NumberOfColumns, 100f, DamageType, TileReplaceType))
			LevelStats.Singleton.AddOffmapInfect();
		
		if (Tile.GameGrid.InfectTile(mOffmapAttackIndex + Tile.GameGrid.NumberOfColumns, 100f, DamageType, TileReplaceType))
			LevelStats.Singleton.AddOffmapInfect();
	}
	
	protected override void UpdateSwinging ()
	{
	}
	protected override void StartSwinging ()
	{
		base.StartSwinging ();
		
		Transform tr = AnimTransform.transform.Find(AttachPoint.OffsetBoneName);
		Vector3 direction = tr.TransformDirection(AttachPoint.OffsetData);
		
		ParticleEffectManager.Singleton.GetEffect(StartSwingParticle, Tile, tr, direction);
	}
}
