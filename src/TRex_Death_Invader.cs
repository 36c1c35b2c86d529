/*
 * A death event that, while it is still the tile's active event, counts the tile as an active
 * invader in the campaign block and switches its invader attachment on, then uncounts it when the
 * event animation completes.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/TRex/TRex Death Invader Event")]
public class TRex_Death_Invader : DeathEvent
{
    protected override void DoEventBody()
    {
        base.DoEventBody();
        if (TileObject.ActiveEvent != this) return;

        TileObject.GameGrid.CampaignBlock.NumActiveInvaders++;

        TileInvaderAttach invader = TileObject.GetComponent<TileInvaderAttach>();
        invader.Active = true;
    }

    protected override void EventAnimationCompleteBody()
    {
        base.EventAnimationCompleteBody();
        if (TileObject.ActiveEvent != this) return;

        TileObject.GameGrid.CampaignBlock.NumActiveInvaders--;
    }
}
