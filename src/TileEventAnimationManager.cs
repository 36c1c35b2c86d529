using System.Collections.Generic;

/// <summary>
/// Remembers which animation events were already added to shared clips, so each is added once.
/// A plain class held in a static field, so it outlives scene loads as the clips do.
/// </summary>
public class TileEventAnimationManager
{
	private List<string> mAddedAnimations = new List<string>();
	
	private static TileEventAnimationManager mInstance;
	
	public static TileEventAnimationManager Singleton
	{
		get
		{
			if ( mInstance == null )
			{
				mInstance = new TileEventAnimationManager();
			}
			return mInstance;
		}
	}
	
	public bool AnimationAdded( string key )
	{
		return mAddedAnimations.Contains( key );
	}
	
	public void AddAnimation( string key )
	{
		mAddedAnimations.Add( key );
	}
}
