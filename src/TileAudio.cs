/*
 * Holds audio clip arrays for tile damage, death, surround, aggression and attack cues.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Audio")]
public class TileAudio : MonoBehaviour
{
	public AudioClip[] DamagedCues;
	public AudioClip[] DeathCues;
	public AudioClip[] SurroundCues;
	public AudioClip[] AggressiveCues;
	public AudioClip[] AttackCues;
}
