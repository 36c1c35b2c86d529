/*
 * Adds frame events to shared animation clips and forwards the attack-success event to the tile
 * object. AddAnimation places the event at frame number over frame rate, so frame 12 at 30 fps
 * fires at 0.4 s. It records the name so each clip gets the event only once.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Offmap Callbacks")]
public class TileOffmapCallbacks : MonoBehaviour
{
	/// <summary>
	/// The object that receives AttackSuccessRoot by SendMessage; it must be assigned.
	/// </summary>
	public GameObject Tile;
    
	public void AddAnimation( AnimationClip clip, string functionName, string animName, int frameNumber )
	{
		if( !TileEventAnimationManager.Singleton.AnimationAdded( animName ) )
		{
			AnimationEvent offmapEvent = new AnimationEvent();
			
			offmapEvent.functionName = functionName;
			offmapEvent.time = (float)frameNumber * ( 1.0f / clip.frameRate );
			offmapEvent.messageOptions = SendMessageOptions.DontRequireReceiver;
			
			clip.AddEvent( offmapEvent );
			TileEventAnimationManager.Singleton.AddAnimation( animName );
		}
		
	}

	public void AttackSuccessRoot()
	{
		Tile.SendMessage("AttackSuccessRoot", SendMessageOptions.DontRequireReceiver);
	}

}
