/*
 * Base component that finds its Tile, registers itself with it on Awake, and offers empty virtual
 * hooks that subclasses override for use, kill, destroy, damage and player-action events.
 */
using UnityEngine;

[AddComponentMenu("GameObjects/Tile Callback Object")]
public class TileCallbackObject : MonoBehaviour
{	
	public Tile TileObject;
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	private void Awake()
	{
		if(TileObject == null)
		{
			TileObject = GetComponent<Tile>();
		}
		if(TileObject == null)
		{
			Debug.LogError("No TileObject - TileCallbackObject won't work like a champ, champ.");
			return;
		}
		
		// Registration and AwakeBody run only when a Tile was found, and Awake is private, so
		// subclass setup goes in AwakeBody.
		TileObject.AddCallbackObject(this);
		AwakeBody();
	}
	
	public virtual void AwakeBody()
	{
		
	}
	public virtual void OnUsedCallback()
	{
		
	}
	public virtual void OnKilledCallback()
	{
		
	}
	public virtual void OnDestroyCallback()
	{
		
	}
	public virtual void OnDamagedCallback(Tile attacker, float amount, string damageType)
	{
		
	}
    public virtual void OnPlayerActionCallback(int numActions)
    {

    }
}
