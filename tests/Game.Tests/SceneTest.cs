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

	protected GameGrid Grid
	{
		get { return GridManager.Singleton.CurrentGrid; }
	}

	public virtual void Dispose()
	{
		Assert.Empty(EngineHost.Exceptions);
	}
}
