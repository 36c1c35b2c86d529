/*
 * Handles pointer messages for a tile or block object. On MouseOver with an item selected, it
 * picks the item's valid or invalid cursor blueprint from its target tile types and the off-map
 * rule. It also shows a highlight particle and draws a drag line from the selected tile.
 * MouseComplete ends the hover when no MouseOver arrived since the last call, and MouseReleased
 * forwards the touch to PlayerStatus.
 */
#define USER_DEBUG
using UnityEngine;

[AddComponentMenu("GameObjects/Touch Control")]
public class TouchControl : MonoBehaviour
{
	public Tile	Tile = null;
	public bool	ItemUseOffset;
	
	public BlockObject BlockObject = null;

	public Transform	MeshTransform = null;
	public string		ParticleEffect = null;
	public SkeletonAttachData	AttachData = null;
	
	ParticleEffect	mParticle = null;
	
	bool mMouseFrame = false;

    void ResetTileComponent()
	{
		if(mParticle != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticle);
			mParticle = null;
		}
	}
    void TileMoveComplete()
	{
		// Finishing a tile move releases any highlight particle.
		ResetTileComponent();
	}
    void MouseOver(Collider collider)
	{
		// Prevent highlighting when dollying back in to the zoom out state
		if(CameraDolly.Singleton.Moving == true){return;}
		
		mMouseFrame = true;
		if(Tile != null && PlayerStatus.Singleton.CurrentItem != null)
		{
			bool highlight = true;
			// The previous particle is released first, which also lets a new highlight be created
			// below.
			ReleaseHighlight();
			TouchControlOffset t = null;
			if(	collider != null &&
				ItemUseOffset == true)
			{
				t = collider.GetComponent<TouchControlOffset>();
			}
			// An empty TargetTileTypes list leaves every tile type valid.
			if(PlayerStatus.Singleton.CurrentItem.TargetTileTypes.Length > 0)
			{
				highlight = false;
			
				foreach(string s in PlayerStatus.Singleton.CurrentItem.TargetTileTypes)
				{
					if(s == null){continue;}
					if(s == Tile.TileType)
					{
						highlight = true;
						break;
					}
				}
				if(	highlight == false &&
					string.IsNullOrEmpty(PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint) == false)
				{
					if(ItemUseOffset == true && t != null)
					{
						CursorManager.Singleton.SelectTile(Tile, t.XOffset, t.YOffset, PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint);
					}
					else
					{
						CursorManager.Singleton.SelectTile(Tile, PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint);
					}
				}
			}
			
			// Off-map tiles, those with a negative GridIndex, are invalid unless the item allows
			// off-map selection.
			if(	PlayerStatus.Singleton.CurrentItem.SelectOffmap == false &&
				Tile.GridIndex < 0)
			{
				highlight = false;
				if(	highlight == false &&
					string.IsNullOrEmpty(PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint) == false)
				{
					if(ItemUseOffset == true  && t != null)
					{
						CursorManager.Singleton.SelectTile(Tile, t.XOffset, t.YOffset, PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint);
					}
					else
					{
						CursorManager.Singleton.SelectTile(Tile, PlayerStatus.Singleton.CurrentItem.Blueprint.InvalidCursorBlueprint);
					}
				}
			}
			
			// A tile that fails either check gets only the invalid cursor, and only if one is
			// defined.
			if(highlight == true)
			{
				if(ItemUseOffset == true  && t != null)
				{
					CursorManager.Singleton.SelectTile(Tile, t.XOffset, t.YOffset, PlayerStatus.Singleton.CurrentItem.Blueprint.CursorBlueprint);
				}
				else
				{
					CursorManager.Singleton.SelectTile(Tile, PlayerStatus.Singleton.CurrentItem.Blueprint.CursorBlueprint);
				}
			}
		}
		
		if(	Tile != null &&
			mParticle == null &&
			string.IsNullOrEmpty(ParticleEffect) == false &&
			Tile.GridIndex >= 0 &&
			PlayerStatus.Singleton.ShowHighlight(Tile) == true)
		{
			PlayerStatus.Singleton.SetHighlight(Tile);
			// Without attach data or a mesh, the particle follows the tile object; otherwise it is
			// placed at the named bone with the stored offset.
			if(AttachData == null || MeshTransform == null)
			{
				mParticle = ParticleEffectManager.Singleton.GetEffect(ParticleEffect, Tile.gameObject);
			}
			else
			{
				Transform t = MeshTransform.Find(AttachData.OffsetBoneName);
				mParticle = ParticleEffectManager.Singleton.GetEffect(ParticleEffect, Tile, t, AttachData.OffsetData);
			}
		}
		// A drag line is drawn only from a selected tile to a different on-map tile.
		if(	Tile != null &&
			Tile.GridIndex >= 0 &&
			PlayerStatus.Singleton.TileSelected == true &&
			Tile.GridIndex != PlayerStatus.Singleton.SelectedIndex)
		{
			DragLineManager.Singleton.DrawLine(Tile.GameGrid, PlayerStatus.Singleton.SelectedIndex, Tile.GridIndex);
		}
	}
	
	public void ReleaseHighlight()
	{
		if(mParticle != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticle);
			mParticle = null;
		}
	}
	
    void MouseComplete()
	{
		// mMouseFrame records whether MouseOver ran since the last MouseComplete; if it did not,
		// the hover is treated as ended.
		if(mMouseFrame == false){OnMouseExit();}
		mMouseFrame = false;
	}
    void OnMouseExit()
	{
		if(mParticle != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticle);
			mParticle = null;
		}
		DragLineManager.Singleton.HideLine();
	}
    void MouseReleased(Collider collider)
	{
		// Prevent selection when dollying back in to the zoom out state
		if(CameraDolly.Singleton.Moving == true){return;}
		
		if(Tile != null)
		{
			PlayerStatus.Singleton.TileTouch(Tile);
		}
		else if(BlockObject != null)
		{
			PlayerStatus.Singleton.BlockObjectTouch(BlockObject);
		}
		// Any highlight particle is released after the touch is handed on.
		if(mParticle){ParticleEffectManager.Singleton.SetEffectUnused(mParticle); mParticle = null;}
	}
}
