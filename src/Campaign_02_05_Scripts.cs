using System.Collections;
using UnityEngine;

/// <summary>
/// Level script that spawns a boss on demand, waits for its health to reach zero, retires it and
/// only then switches the grid to an enemy-cleared win.
/// </summary>
public class Campaign_02_05_Scripts : BlockScript
{
    public string BossSpawnTileType; // The type of tile to spawn
    public int BossSpawnIndex; // The index to spawn the tile at

    public string BossWildcardTileType; // Wildcard tile type to use
    public int[] BossWildcardIndexes; // The indexes to spawn wildcard tiles at

    public GameObject BossAttachObject; // Object attached to the boss tile

    public InvadingObject Invader; // Invading object to play death animation on

    public AnimationClip ExitAnimClip; // Animation for the exit

    private bool mSpawnComplete; // Marked true after boss has been spawned
    private bool mDeathStarted; // Marked true during end sequence
    private bool mDeathComplete; // Marked true when the bad guys are dead

    private Tile mBossTile; // Pointer to the boss we spawned

    protected override void BlockStartBody() {
        base.BlockStartBody();

        mSpawnComplete = false;
        mDeathStarted = false;
        mDeathComplete = false;

        mBossTile = null;

        // Scripted victory keeps the level from being won before the boss has appeared and died.
        mGameGrid.VictoryCondition = VictoryConditionEnum.Scripted;
    }

    /// <summary>
    /// Must run before UpdateBody reads mBossTile, since the health check only begins once
    /// mSpawnComplete is set.
    /// </summary>
    public void SpawnBoss() {
        // Replace our boss spawn tile
        mGameGrid.ReplaceTile(BossSpawnTileType, BossSpawnIndex, null, string.Empty, string.Empty);

        // keep track of what we spawned
        mBossTile = mGameGrid.GetTileAtIndex(BossSpawnIndex);

        // Replace our wildcard tiles
        foreach (int wildIndex in BossWildcardIndexes) {
            mGameGrid.ReplaceTile(BossWildcardTileType, wildIndex, null, string.Empty, string.Empty);
        }

        // Set last so UpdateBody never reads the boss tile before it has been stored.
        mSpawnComplete = true;
    }

    private IEnumerator BossExitCoroutine() {
        // Give some time for the boss to stop talking
        yield return new WaitForSeconds(0.2f);

        // Waits out any event still running on the boss tile before the invader plays.
        while(mBossTile.ActiveEvent != null) {
            yield return new WaitForSeconds(0.1f);
        }

        // Activate the invader and set to play once
        Invader.gameObject.SetActiveRecursively(true); 
        Invader.Activated = true;
        Invader.ForcePlay();

        // Replace our boss tile and wildcards so he cannot respawn
        mGameGrid.ReplaceTile("InvisibleWildcard", BossSpawnIndex, null, string.Empty, string.Empty);
        // Overwriting the boss and wildcard tiles keeps him from respawning after death.
        foreach (int index in BossWildcardIndexes) {
            mGameGrid.ReplaceTile("InvisibleWildcard", index, null, string.Empty, string.Empty);
        }

        // wait for the fail animation to play
        yield return new WaitForSeconds(4.0f);

        // Turn on win condition
        mGameGrid.VictoryCondition = VictoryConditionEnum.EnemyCleared;
    }

    /// <summary>
    /// Runs the death sequence once, after spawn and once boss health reaches zero.
    /// </summary>
    protected override void UpdateBody() {
        base.UpdateBody();

        // No spawn yet
        if (!mSpawnComplete) {
            return;
        }

        // Boss is alive
        if (mBossTile.CurrentHealth > 0) {
            return;
        }

        // Start ending sequence
        if (!mDeathStarted) {
            StartCoroutine(BossExitCoroutine());
            // Guards against starting the exit coroutine again on later frames while health stays
            // at zero.
            mDeathStarted = true;
        }

        // Have completed all death steps
        if (!mDeathComplete && Invader.EnterComplete) {
            mDeathComplete = true;
        }
    }
}
