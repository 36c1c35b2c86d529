/*
 * Each override here only forwards to the BlockScript base, so the start, block-start and update
 * hooks behave as in BlockScript. The public fields are exposed as inspector settings.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Tile Smash Enter Block Script")]
public class TileSmashEnterScript : BlockScript
{
	public string EnterTileTile;
	public int TargetIndex;
	public Vector3 StartOffset;
	public string TileReplaceType;
	public float MoveDuration;
	public string AfterMoveTileEvent;
	
	protected override void StartBody()
	{
		base.StartBody();
	}
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
    }
	
	protected override void UpdateBody()
	{
		base.UpdateBody();
	}
}
