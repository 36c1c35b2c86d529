using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the camera moves, the transition controls and the block restart.
/// </summary>
public class CameraAndMenuRulesTests : SceneTest
{
	[Fact]
	public void CameraMoveEndsOnTheTurnedBlocksRotation()
	{
		EngineHost.LoadScene("Campaign_01_01");
		GridManager.Singleton.BlockTransitions[1].Transitions[0].transform.eulerAngles = new Vector3(0f, 90f, 0f);
		// Clears the first block (the swap, then a grenade on cell 27) and moves on.
		Run("seconds 3");
		Run(mSwap);
		Run("key Alpha1", "tile 27", "down", "up", "seconds 6");
		Assert.Equal("Block02", GridManager.Singleton.CurrentBlock.name);
		Assert.Equal(90f, CameraDolly.Singleton.transform.eulerAngles.y, 3);
	}

	/// <summary>
	/// Once the camera has turned to Block02, a move of its position alone keeps its rotation.
	/// </summary>
	[Fact]
	public void MoveWithoutATurnAfterTheTurnedBlockKeepsTheRotation()
	{
		EngineHost.LoadScene("Campaign_01_01");
		GridManager.Singleton.BlockTransitions[1].Transitions[0].transform.eulerAngles = new Vector3(0f, 90f, 0f);
		Run("seconds 3", "button SkipButton", "seconds 6");
		CameraDolly.Singleton.CameraEndPosition = CameraDolly.Singleton.transform.position + Vector3.forward;
		Run("seconds 0.5");
		Assert.Equal(90f, CameraDolly.Singleton.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void ObjectEnableStepShowsItsObject()
	{
		Play("Campaign_01_01", "seconds 3");
		// The bug window's control, started by the HUD's bug button.
		Transform button = PlayerStatus.Singleton.PauseButton.transform.parent.Find("BugButton");
		CameraTransitionControl control = button.GetComponent<CameraTransitionEvent>().DuringTransitionControls[0];
		TransitionControlData show = Scenes.Data(new TransitionControlData());
		show.ControlType = TransitionControlType.ObjectEnable;
		control.ControlData = new TransitionControlData[] { show, control.ControlData[0] };
		control.PreTransitionEnabled = false;
		Run("button BugButton", "seconds 1");
		Assert.True(control.gameObject.active);
	}

	[Fact]
	public void RestartedBlockRunsItsShuffleAgain()
	{
		EngineHost.LoadScene("Campaign_01_01");
		GameObject block = GridManager.Singleton.BlockTransitions[0].Transitions[0].gameObject;
		Scenes.Add<BalanceColumnsScript>(block);
		C0103_Block00 shuffle = Scenes.Add<C0103_Block00>(block);
		shuffle.ShuffleDelay = 2f;
		Run("seconds 3", "button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 1");
		Assert.True(shuffle.enabled);
	}

	/// <summary>
	/// ClearBlock's transition signs: the sign of the move shows while the camera moves in, then
	/// gives way to the sign of the arrival.
	/// </summary>
	[Fact]
	public void TransitionObjectShowsWhileTheCameraMovesIn()
	{
		Play("Campaign_01_01", "seconds 3");
		SkipTo("RewardBlock");
		Run("button SkipButton", "seconds 0.5");
		Transform block = GridManager.Singleton.CurrentBlock.transform;
		Assert.Equal("ClearBlock", block.name);
		Assert.True(block.Find("MovingSign").gameObject.active);
		Assert.False(block.Find("ArrivedSign").gameObject.active);

		Run("seconds 1");
		Assert.False(block.Find("MovingSign").gameObject.active);
		Assert.True(block.Find("ArrivedSign").gameObject.active);
	}
}
