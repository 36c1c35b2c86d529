using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Tile events as the tiles run them on the frame loop: a zombie's attack, the conversion of its
/// victim and the rise of the new zombie; a stun cutting an attack short; a sound cue's lifetime.
/// </summary>
public class TileEventTests : SceneTest
{
	/// <summary>
	/// Steps one frame at a time until the test holds (at most the seconds given).
	/// </summary>
	private void StepUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += EngineHost.FrameStep)
		{
			EngineHost.Step(1);
		}
		Assert.True(done());
	}

	/// <summary>
	/// Campaign_02_05 with seed 1, two seconds into the named block of the gorilla's return: a
	/// 200 sniper hit fells the gorilla of the cell.
	/// </summary>
	private void FellGorilla(string blockName, int cell)
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_02_05", "seconds 3");
		SkipTo(blockName);
		Run("seconds 2");
		Grid.DamageTile(cell, 200f, "Sniper");
	}

	/// <summary>
	/// The tiles in the cells of the board on screen are still there two seconds on.
	/// </summary>
	private void AssertCellsKeepTheirTiles(params int[] cells)
	{
		Tile[] tiles = Array.ConvertAll(cells, cell => Grid.GridTiles[cell]);
		Run("seconds 2");
		for (int i = 0; i < cells.Length; i++)
		{
			Assert.Same(tiles[i], Grid.GridTiles[cells[i]]);
		}
	}

	/// <summary>
	/// The zombie's attack plays its clip, infects at its end, calls back once and ends; its victim
	/// plays its conversion, is replaced by a zombie that plays its rise, then idles.
	/// </summary>
	[Fact]
	public void AttackConvertsANeighbourThatRisesAsAZombie()
	{
		UnityEngine.Random.seed = 3;
		Play("Campaign_01_01", "seconds 1");
		Tile zombie = Grid.GridTiles[27];
		TileEvent attack = zombie.GetEventByName("Attack");
		int calls = 0;
		Tile victim = null;
		attack.Callback = delegate
		{
			calls++;
			victim = Array.Find(Grid.GridTiles, t => t != null && t.ActiveEvent is InfectedByEvent);
		};

		StepUntil(() => zombie.ActiveEvent == attack, 8f);
		float start = Time.time;
		StepUntil(() => calls == 1, 1f);
		Assert.InRange(Time.time - start, 0.45f, 0.7f);
		Assert.Null(zombie.ActiveEvent);
		Assert.False(attack.enabled);

		int cell = victim.GridIndex;
		StepUntil(() => Grid.GridTiles[cell].TileType == "ZombieTile", 1f);
		Assert.Equal("Rise", Grid.GridTiles[cell].ActiveEvent.TileEventName);
		Run("seconds 1");
		Assert.Null(Grid.GridTiles[cell].ActiveEvent);
		Assert.True(Grid.GridTiles[cell].animation.IsPlaying("zombie_idle"));
		Assert.Equal(1, calls);
	}

	/// <summary>
	/// A stun, as the lightning item starts it, cuts the attack short: no callback, no infection;
	/// two player actions end the stun, and the infection cycle starts over rather than attacking.
	/// </summary>
	[Fact]
	public void StunInterruptsAnAttackUntilTwoActionsEndIt()
	{
		UnityEngine.Random.seed = 3;
		Play("Campaign_01_01", "seconds 1");
		Tile zombie = Grid.GridTiles[27];
		TileEvent attack = zombie.GetEventByName("Attack");
		bool called = false;
		attack.Callback = delegate { called = true; };
		StepUntil(() => zombie.ActiveEvent == attack, 8f);

		TileEvent stun = zombie.GetEventByName("Stun");
		stun.DoEvent();
		Run("seconds 2");
		Assert.False(called);
		Assert.Same(stun, zombie.ActiveEvent);
		Assert.True(zombie.TileInfection.InfectionPaused);
		Assert.Null(Array.Find(Grid.GridTiles, t => t != null && t.ActiveEvent is InfectedByEvent));

		Run("tile 0", "down", "up", "tile 1", "down", "up", "seconds 1");
		Assert.Same(stun, zombie.ActiveEvent);
		Run("tile 0", "down", "up", "tile 1", "down", "up");
		StepUntil(() => zombie.ActiveEvent != stun, 1f);
		Run("frames 5");
		Assert.Null(zombie.ActiveEvent);
		Assert.False(zombie.TileInfection.InfectionPaused);
	}

	/// <summary>
	/// The tranquilizer's sedation plays out and a civilian takes the zombie's place, though the
	/// zombie's attack comes due while it plays.
	/// </summary>
	[Fact]
	public void SedationEndsInACivilianThoughAnAttackComesDue()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Tile zombie = Grid.GridTiles[8];
		TileEvent sedated = LevelKit.Event<TileReplaceAfterEvent>(zombie.gameObject, "Sedated", Scenes.Clip("zombie_sedated", 1f));
		PlayerStatus.Singleton.ClearItems();
		PlayerStatus.Singleton.AddItem("Tranq00");
		Run("key Alpha1", "tile 8", "down", "up");
		StepUntil(() => zombie.ActiveEvent == sedated, 1f);

		zombie.TileInfection.SetInfectionTime(0.2f);
		Run("seconds 2");
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
	}

	/// <summary>
	/// A cue plays for its clip's length (1 s here), then goes back to the pool, inactive. Asked
	/// for with onlyOne while it plays, the same cue comes back.
	/// </summary>
	[Fact]
	public void CuePlaysForItsClipThenGoesInactive()
	{
		Play("Campaign_01_01", "seconds 3");
		float start = Time.time;
		GameObject listener = LevelAudioListener.Singleton.gameObject;
		GameObject cue = AudioSourceCueManager.Singleton.GetCue("Victory", listener, true);
		Run("seconds 0.5");
		Assert.Same(cue, AudioSourceCueManager.Singleton.GetCue("Victory", listener, true));
		Assert.True(cue.audio.isPlaying);
		StepUntil(() => !cue.active, 1f);
		Assert.InRange(Time.time - start, 0.95f, 1.1f);
	}

	/// <summary>
	/// Campaign_02_05's GorillaSpawnBlock is won when its gorilla falls; its exit invader then
	/// crashes through cells 6, 7, 12 and 13 of that board while the camera moves on. Those tiles
	/// die on their own board: the next board's cells stay as they are.
	/// </summary>
	[Fact]
	public void TilesDyingOnABoardLeftBehindLeaveTheNextBoardAlone()
	{
		FellGorilla("GorillaSpawnBlock", 20);
		StepUntil(() => GridManager.Singleton.CurrentBlock.name != "GorillaSpawnBlock", 3f);
		AssertCellsKeepTheirTiles(6, 7, 12, 13);
	}

	/// <summary>
	/// Campaign_02_05's GorillaCornerBlock: the gorilla falls and the block is skipped while its
	/// hit plays. The block's script then clears the gorilla's cells 24, 25, 30 and 31 of its own
	/// board, not of the next one.
	/// </summary>
	[Fact]
	public void GorillaLeavingTheCornerLeavesTheNextBoardAlone()
	{
		FellGorilla("GorillaCornerBlock", 30);
		Run("frames 1", "button SkipButton");
		Assert.Equal("GorillaSpawnBlock", GridManager.Singleton.CurrentBlock.name);
		AssertCellsKeepTheirTiles(24, 25, 30, 31);
	}

	/// <summary>
	/// Campaign_02_05's SniperBlock: freeing cell 14 (swapping cells 6 and 9) brings the snipers
	/// out, whose shot cures the zombie of cell 33. Its death calls the block's script back, which
	/// puts a civilian in its place before the death has ended.
	/// </summary>
	[Fact]
	public void ZombieCuredByASniperGetsUpAsACivilian()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_02_05", "seconds 3");
		SkipTo("SniperBlock");
		Run("seconds 1", "tile 6", "down", "up", "tile 9", "down", "up", "seconds 2");
		Assert.Equal("CivTile", Grid.GridTiles[33].TileType);
	}

	/// <summary>
	/// SniperBlock skipped as its snipers come out, before their first shot: they shoot no zombie
	/// of the next block.
	/// </summary>
	[Fact]
	public void SnipersOfASkippedBlockShootNoMore()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_02_05", "seconds 3");
		SkipTo("SniperBlock");
		GameObject snipersOut = GridManager.Singleton.CurrentBlock.GetComponent<SniperBlockScript>().EnableWithCapbureObjects[0];
		Run("seconds 1", "tile 6", "down", "up", "tile 9", "down", "up");
		StepUntil(() => snipersOut.active, 2f);
		Run("button SkipButton", "seconds 2");
		Grid.ReplaceTile("ZombieTile", 20, null, string.Empty, string.Empty);
		Tile zombie = Grid.GridTiles[20];
		Run("seconds 2");
		Assert.Same(zombie, Grid.GridTiles[20]);
		Assert.Equal(100f, zombie.CurrentHealth);
	}

	/// <summary>
	/// show lists the cues playing: the level's music from its start, and the zombie's groan as
	/// its attack begins.
	/// </summary>
	[Fact]
	public void ShowListsTheMusicAndTheGroanOfAnAttack()
	{
		UnityEngine.Random.seed = 3;
		Play("Campaign_01_01", "seconds 1", "show");
		Assert.Matches("cues: .*LevelMusic", mOutput.ToString());
		Tile zombie = Grid.GridTiles[27];
		StepUntil(() => zombie.ActiveEvent is InfectOtherEvent, 8f);
		Run("show");
		Assert.Matches("cues: .*ZombieGroan", mOutput.ToString());
	}
}
