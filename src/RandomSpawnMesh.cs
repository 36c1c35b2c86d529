/*
 * Serializable spawn option: block object, offset, cue and weighting, default 1.
 */
using UnityEngine;

[System.Serializable]
public class RandomSpawnMesh
{
	public BlockObject SpawnObject;
	public Vector3 SpawnOffset;
	public string SpawnCue;
	public float SpawnWeighting = 1.0f;
}
