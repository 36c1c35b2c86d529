using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the pooled effects and the block objects: attached effects time out, an invader's clip
/// events are added once, an invader sent again counts as active, an invader keeps the particle
/// it shows from the start, and a block object past its pool is built.
/// </summary>
public class EffectAndObjectRulesTests : SceneTest
{
	[Fact]
	public void AttachedEffectEndsAfterItsDefaultDuration()
	{
		Play("Campaign_01_01", "seconds 3");
		ParticleEffect effect = ParticleEffectManager.Singleton.GetEffect("Struggle");
		effect.DefaultDuration = 1f;
		effect.Activate(Grid.GridTiles[0]);
		Run("seconds 2");
		Assert.False(effect.gameObject.active);
	}

	/// <summary>
	/// An effect on the zombie of cell 8, held at the block as at a bone, with a duration: the swap
	/// surrounds the zombie, and the effect goes back to the pool once.
	/// </summary>
	[Fact]
	public void TimedEffectOnATileThatGoesIsPooledOnce()
	{
		Play("Campaign_01_01", "seconds 3");
		// Both pooled explosions are taken, so the pool then holds only what comes back.
		ParticleEffectManager.Singleton.GetEffect("Explosion");
		ParticleEffect effect = ParticleEffectManager.Singleton.GetEffect("Explosion");
		effect.Activate(Grid.GridTiles[8], GridManager.Singleton.CurrentBlock.transform, Vector3.zero);
		effect.SetDuration(5f);
		Run(mSwap);
		Assert.False(effect.gameObject.active);
		Assert.NotSame(ParticleEffectManager.Singleton.GetEffect("Explosion"), ParticleEffectManager.Singleton.GetEffect("Explosion"));
	}

	[Fact]
	public void InvaderSweepEndsOnceAfterTheLevelIsReloaded()
	{
		Play("Campaign_02_05", "seconds 1");
		Play("Campaign_02_05", "seconds 1");
		C0205B04_Script script = Object.FindObjectOfType(typeof(C0205B04_Script)) as C0205B04_Script;
		SweepCounter counter = script.Invader.gameObject.AddComponent<SweepCounter>();
		// What the block script does when its boss falls.
		script.Invader.Activated = true;
		script.Invader.ForcePlay();
		Run("seconds 3");
		Assert.Equal(1, counter.Count);
	}

	/// <summary>
	/// NarratorBlock's invader has passed when it is sent again as the block scripts send theirs:
	/// it counts among the block's active invaders until it has passed once more.
	/// </summary>
	[Fact]
	public void InvaderSentAgainCountsAsActiveWhileItSweeps()
	{
		Play("Campaign_01_01", "seconds 3");
		SkipTo("NarratorBlock");
		Run("seconds 6");
		CampaignBlock block = GridManager.Singleton.CurrentBlock;
		InvadingObject invader = block.GetComponentInChildren<InvadingObject>();
		invader.Activated = true;
		invader.ForcePlay();
		Assert.Equal(1, block.NumActiveInvaders);
	}

	[Fact]
	public void InvaderActiveFromTheStartKeepsItsParticleThroughARestart()
	{
		EngineHost.LoadScene("Campaign_01_01");
		CampaignBlock block = GridManager.Singleton.BlockTransitions[0].Transitions[0].GetComponent<CampaignBlock>();
		GameObject sweeper = Scenes.Obj("Sweeper", block.gameObject);
		InvadingObject invader = Scenes.Add<InvadingObject>(sweeper);
		invader.InvadingAnimation = Scenes.Anim(sweeper, Scenes.Clip("sweep", 2f));
		invader.ParticleEffectName = "Explosion";
		invader.Delay = 60f;
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, invader);
		Run("seconds 3", "button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 2");
		Assert.Single(sweeper.GetComponentsInChildren<ParticleEffect>());
	}

	/// <summary>
	/// The block object manager's prefabs with an empty slot first, which its Awake passes: a
	/// second grenade crate, past the one pooled at load, is built all the same.
	/// </summary>
	[Fact]
	public void BlockObjectPastItsPoolIsBuiltPastAnEmptySlot()
	{
		Play("Campaign_01_01", "seconds 3");
		BlockObjectManager manager = BlockObjectManager.Singleton;
		manager.PreloadBlockObjects = new GameObject[] { null, manager.PreloadBlockObjects[1] };
		manager.GetBlockObject("GrenadeCrate", Grid);
		Assert.Equal("GrenadeCrate", manager.GetBlockObject("GrenadeCrate", Grid).name);
	}

	/// <summary>
	/// Campaign_02_05's fountain block: off-map zombies stand west and east of the board, the
	/// fountain beside the west one. Swapping cells 6 and 9 frees cell 14, which turns it on.
	/// </summary>
	[Fact]
	public void FountainHurtsOnlyTheOffmapZombiesInItsReach()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_02_05", "seconds 3");
		SkipTo("FountainGateBlock");
		Run("seconds 1");
		float centre = GridManager.Singleton.CurrentBlock.transform.position.x;
		Tile[] attackers = Grid.OffmapAttackers.ToArray();
		Assert.Equal(2, attackers.Length);
		Run("tile 6", "down", "up", "tile 9", "down", "up", "seconds 1");
		foreach (Tile attacker in attackers)
		{
			Assert.Equal(attacker.transform.position.x < centre ? 0f : 100f, attacker.CurrentHealth);
		}
	}

	/// <summary>
	/// Campaign_02_05's fountain block: its windmill turns 90 degrees a second once the camera is there.
	/// </summary>
	[Fact]
	public void WindmillTurnsAtItsDegreesPerSecond()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("FountainBlock");
		Run("seconds 4");
		Transform windmill = GridManager.Singleton.CurrentBlock.transform.Find("Windmill");
		float start = windmill.eulerAngles.y;
		Run("seconds 1");
		Assert.Equal(90f, Mathf.Repeat(windmill.eulerAngles.y - start, 360f), 0);
	}

	/// <summary>
	/// Campaign_02_05 played to its fountain block, then from the main menu again: the title card's
	/// clip sounds its start once.
	/// </summary>
	[Fact]
	public void TitleSlamsOnceWhenTheLevelIsPlayedAgain()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("FountainBlock");
		Run("button PauseButton", "seconds 1", "button PauseMenu_MainMenu", "seconds 2", "button Campaign_02_05", "seconds 3");
		SkipTo("TankerBlock");
		SlamCounter counter = GridManager.Singleton.BlockTransitions[4].Transitions[0].transform.Find("TitleCard").gameObject.AddComponent<SlamCounter>();
		Run("button SkipButton", "seconds 1");
		Assert.Equal(1, counter.Count);
	}

	private class SlamCounter : MonoBehaviour
	{
		public int Count;

		private void SlamStart()
		{
			Count++;
		}
	}

	private class SweepCounter : MonoBehaviour
	{
		public int Count;

		private void InvasionAnimationComplete()
		{
			Count++;
		}
	}
}
