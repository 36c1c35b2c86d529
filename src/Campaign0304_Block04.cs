using UnityEngine;

/// <summary>
/// Uses one win condition until an invasion finishes, then switches to another.
/// </summary>
public class Campaign0304_Block04 : BlockScript {
    public VictoryConditionEnum StartCondition; // Condition to start with
    public VictoryConditionEnum SwapCondition; // Condition to swap to after invasion finished

    protected override void BlockStartBody() {
        base.BlockStartBody();

        mGameGrid.VictoryCondition = StartCondition;
    }

    public override void InvaderFinished(InvadingObject invader) {
        base.InvaderFinished(invader);

        // Applies on every invader that finishes, not just the first.
        mGameGrid.VictoryCondition = SwapCondition;
    }
}
