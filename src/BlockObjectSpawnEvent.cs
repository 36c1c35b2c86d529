using UnityEngine;

/// <summary>
/// An event that also spawns a block object of SpawnType at the event's position, on the grid of
/// the block object that owns the event.
/// </summary>
[AddComponentMenu("Block Objects/Block Object Spawn Event")]
public class BlockObjectSpawnEvent : BlockObjectEvent
{
	public string SpawnType;

	public override void DoEvent()
	{
		base.DoEvent();

		// The event may sit on a child, so the owner is looked for up the hierarchy.
		BlockObject owner = null;
		Transform t = transform;
		while (owner == null && t != null)
		{
			owner = t.GetComponent<BlockObject>();
			t = t.parent;
		}

		BlockObject spawned = BlockObjectManager.Singleton.GetBlockObject(SpawnType, owner.GameGrid);
		spawned.transform.position = transform.position;
	}
}
