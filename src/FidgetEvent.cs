/*
 * A fidget event that restarts the tile's fidget timer once it is active and returns the tile to
 * idle when it ends.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/Fidget Event")]
public class FidgetEvent : TileEvent
{
    public override string ToString()
    {
        return string.Format("FidgetEvent: ObjectName={0}]", name);
    }

    protected override void DoEventBody()
    {
        base.DoEventBody();

        if( TileObject.ActiveEvent == this )
        {
            TileObject.TileFidgets.ResetFidgetTimer();
        }
    }

    protected override void EndEventBody()
    {
        base.EndEventBody();

        TileObject.ReturnToIdle();
    }
}
