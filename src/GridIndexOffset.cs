using UnityEngine;

[System.Serializable()]
public class GridIndexOffset
{
	/// <summary>
	/// Signed so that shapes can reach tiles left of or above the origin.
	/// </summary>
	public int XOffset; //can't use bytes, because we need to be able to support negative offsets.  However we are losing 16 bits per shape object, but it should be fine.
	public int YOffset;
}
public class GridItemWarningObject
{
	public string ItemType;
	public int TargetTileIndex;
	public ParticleEffect WarningParticleEffect;
	public float RemainingWarning;
}
