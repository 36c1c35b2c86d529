using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests: a clean engine stand-in with the start's scenes registered, a console host
/// to feed input as the program does, and a check that no script threw.
/// </summary>
public abstract class SceneTest : IDisposable
{
	/// <summary>
	/// Campaign_01_01: the tap-select swap of cells 14 and 15, which surrounds the zombie of cell 8.
	/// </summary>
	protected static readonly string[] mSwap = new string[] { "tile 14", "down", "up", "tile 15", "down", "up", "seconds 2" };

	/// <summary>
	/// Campaign_01_01's first two blocks won from its start with Random.seed 1: the swap and the
	/// grenade clear the first block, the sniper and the molotov the second.
	/// </summary>
	protected static readonly string[] mWinLevel = new string[]
	{
		"seconds 3", "tile 14", "down", "up", "tile 15", "down", "up", "seconds 2",
		"key Alpha1", "tile 27", "down", "up", "seconds 4",
		"key Alpha2", "tile 7", "down", "up", "seconds 3",
		"key Alpha3", "tile 21", "down", "up", "seconds 3"
	};

	protected StringWriter mOutput = new StringWriter();
	protected HostConsole mHost;

	protected SceneTest()
	{
		EngineHost.Reset();
		GlobalData.ResetRestartVariables();
		Scenes.RegisterAll();
		mHost = new HostConsole(mOutput);
	}

	/// <summary>
	/// Loads a scene and runs the given console commands.
	/// </summary>
	protected void Play(string scene, params string[] commands)
	{
		EngineHost.LoadScene(scene);
		Run(commands);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			mHost.Run(command);
		}
	}

	/// <summary>
	/// Completes the level's remaining blocks with the debug skip button, a block at a time.
	/// </summary>
	protected void SkipRest()
	{
		while (!GridManager.Singleton.GameEnd)
		{
			Run("button SkipButton", "seconds 2");
		}
	}

	/// <summary>
	/// Skips blocks with the debug skip button until the named block is on screen.
	/// </summary>
	protected void SkipTo(string blockName)
	{
		while (GridManager.Singleton.CurrentBlock == null || GridManager.Singleton.CurrentBlock.name != blockName)
		{
			Assert.False(GridManager.Singleton.GameEnd, "No block named " + blockName);
			Run("button SkipButton", "seconds 2");
		}
	}

	protected GameGrid Grid
	{
		get { return GridManager.Singleton.CurrentGrid; }
	}

	public virtual void Dispose()
	{
		Assert.Empty(EngineHost.Exceptions);
	}
}
