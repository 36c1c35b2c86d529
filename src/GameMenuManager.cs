/*
 * Singleton that drives the in-game menus: pause, act complete, chapter complete, failure,
 * survival victory, survival failure and survival score screens, plus a loading indicator. Each
 * Enter method resets the pause menu's buttons, opens the shared menu root, shows the touch-mode
 * object for the current input setting, and plays the screen's enter clip. Most Exit methods play
 * the exit clip, wait its length, then send the given message name to PlayerStatus. Button
 * handlers forward to PlayerStatus, GridManager or AchievementService.
 */
using UnityEngine;
using System.Collections;


public class GameMenuManager : MonoBehaviour 
{
	private static GameMenuManager mInstance = null;
	
	public static GameMenuManager Singleton
	{
		get
		{
			// If it has not been found, look for other instances
			if (!mInstance)
			{
				// The scene is searched first; a container object holding a new instance is
				// created only if none is found.
				mInstance = FindObjectOfType(typeof (GameMenuManager)) as GameMenuManager;
			
				// If it has still not been found, create one
              if (!mInstance)
		 		{
		 			GameObject container = new GameObject();
		  			container.name = "GameMenuManagerContainer";
		  			mInstance = container.AddComponent(typeof(GameMenuManager)) as GameMenuManager;
		 		}
			}
				
			// Return the instance
			return mInstance;
		}
	}

	public Camera	UICamera;
	public GameObject MenuRoot;
	public AnimationClip MenuRootEnterClip;
	public AnimationClip MenuRootExitClip;
	
	/// <summary>
	/// True only while PauseMenuEnter or PauseMenuExit calls into MenuRoot, so those calls pick the
	/// pause variants of the root clips.
	/// </summary>
	bool mUsePauseMenuClips;
	public AnimationClip MenuRootPauseEnterClip;
	public AnimationClip menuRootPauseExitClip;
	
	
	public GameObject	PauseMenu;
	public AnimationClip	PauseMenuEnterClip;
	public AnimationClip	PauseMenuExitClip;
	
	public GameObject SelectObject;
	public GameObject DragObject;
	public GameObject TapObject;
	
	public GameObject PauseMenuLeaderboardsButton;
	
	public GameObject ActCompleteMenu;
	public AnimationClip	ActCompleteEnterClip;
	public AnimationClip	ActCompleteExitClip;
	
	public GameObject	ChapterCompleteMenu;
	public AnimationClip ChapterCompleteEnterClip;
	public AnimationClip ChapterCompleteExitClip;
	
	
	public GameObject	FailureMenu;
	public AnimationClip FailureEnterClip;
	public AnimationClip FailureExitClip;
	
	public GameObject[]	SurvivalDisables;
	
	public GameObject SurvivalVictoryMenu;
	public AnimationClip SurvivalVictoryEnterClip;
	public AnimationClip SurvivalVictoryExitClip;
	
	public GameObject SurvivalFailureMenu;
	public AnimationClip SurvivalFailureEnterClip;
	public AnimationClip SurvivalFailureExitClip;
	
	public GameObject SurvivalFailureScore;
	public AnimationClip SurvivalFailureScoreEnterClip;
	public AnimationClip SurvivalFailureScoreExitClip;
	
	public BlockScoreText SurvivalFailureScoreText;
	
	public GameObject[] DefaultDisables;
	public GameObject[] SteamDisables;
	
	public GameObject LoadingTextRoot;
	public MeshRenderer LoadingMesh;
	public MeshRenderer LoadDotOneMesh;
	public MeshRenderer LoadDotTwoMesh;
	public MeshRenderer LoadDotThreeMesh;
	
	/// <summary>
	/// Loading indicator state: mNumDotsActive cycles from 0 to mMaxDots, and each value shows that
	/// many dots.
	/// </summary>
	bool mLoadTextActive = false;
	int mNumDotsActive = 0;
	int mMaxDots = 3;
	
	void MenuRootEnter()
	{
		// The parameterless form always animates the root frame.
		MenuRootEnter(true);
	}
	
	void MenuRootEnter(bool animateFrame)
	{
		// enabled is switched on here and off in MenuRootExit, so it follows whether a menu is
		// open. Start switches it off first.
		enabled = true;
		Debug.Log("Enabling Menu updates");
		
		// The survival screens pass false, which opens the root without playing either root clip.
		if(animateFrame)
		{
			if(mUsePauseMenuClips == false)
			{
				MenuRoot.animation.Play(MenuRootEnterClip.name);
			}
			else
			{
				MenuRoot.animation.Play(MenuRootPauseEnterClip.name);
			}
		}
	}
	
	void MenuRootExit()
	{
		MenuRootExit(true);
	}
	void MenuRootExit(bool animateFrame)
	{
		enabled = false;
		Debug.Log("Disabling Menu updates");
		
		if(animateFrame)
		{
			if(mUsePauseMenuClips == false)
			{
				
				MenuRoot.animation.Play(MenuRootExitClip.name);
			}
			else
			{
				MenuRoot.animation.Play(menuRootPauseExitClip.name);
			}
		}
		
	}
	
	// Use this for initialization
	void Start ()
	{
		// Hides the configured objects, switches the component off, and hides the loading text
		// until UpdateLoadingText first shows it.
		DoSteamDisables();
		DoDefaultDisables();
		enabled = false;
		if(LoadingTextRoot)
		{
			mLoadTextActive = false;
			LoadingTextRoot.SetActiveRecursively(false);
		}
	}

	void OpenAchievements()
	{
		AchievementService.OpenAchievements();
	}
	
	void OpenLeaderboard()
	{
		AchievementService.OpenLeaderboard(GridManager.Singleton.LeaderboardName);
	}
	
	
	public void PauseMenuEnter()
	{
		// Outside Campaign mode, the survival-only objects are hidden before the menu opens. The
		// other non-survival screens below do the same.
		if(GridManager.Singleton.GameModeType != GameModeType.Campaign)
		{
			foreach(GameObject disable in SurvivalDisables)
			{
				disable.SetActiveRecursively(false);
			}
		}
		// The flag is cleared straight after the call so other screens keep the normal root clips.
		mUsePauseMenuClips = true;
		MenuRootEnter();
		mUsePauseMenuClips = false;
		
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		
		SetupTouchSetting();
		PauseMenu.animation.Play(PauseMenuEnterClip.name);
		// The game is paused only after the enter clip has played out, by a coroutine that waits
		// for the clip's length.
		StartCoroutine( PauseEnterCoroutine());
		
	}
	
	IEnumerator PauseEnterCoroutine()
	{
		yield return new WaitForSeconds(PauseMenuEnterClip.length);
		
		
		GridManager.Singleton.PauseGame();
	}
	public void PauseMenuExit(string message)
	{
		mUsePauseMenuClips = true;
		MenuRootExit();
		mUsePauseMenuClips = false;
		
		
		PauseMenu.animation.Play(PauseMenuExitClip.name);
		Debug.Log("Pause Menu Exit - " + message);
		// message names a PlayerStatus method, invoked once the exit clip has finished.
		StartCoroutine(PauseExitCoroutine(message));
	}
	
	IEnumerator PauseExitCoroutine(string message)
	{
		yield return new WaitForSeconds(PauseMenuExitClip.length);
		
		Debug.Log("Pause Menu Exit - " + message);
		// Uses SendMessage's default options, so Unity reports an error if PlayerStatus has no
		// method by that name.
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	
	public void PauseMenu_Resume()
	{
		// Resume is passed to PlayerStatus as is; unlike RestartBlock, this handler does not start
		// the pause exit itself.
		PlayerStatus.Singleton.ResumeButtonDelegate();
		
	}
	public void PauseMenu_RestartBlock()
	{
		PlayerStatus.Singleton.RestartBlock();
		// The block restart runs first; "GameResumed" reaches PlayerStatus only after the pause
		// exit clip ends.
		PauseMenuExit("GameResumed");
	}
	public void PauseMenu_RestartLevel()
	{
		PlayerStatus.Singleton.RestartLevel();
	}
	public void PauseMenu_Achievements()
	{
		OpenAchievements();
	}
	public void PauseMenu_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	/// <summary>
	/// Hides all three touch-mode objects and shows one. Drag is shown if OnTouchDown uses drag,
	/// otherwise tap if GlobalData.DragOffString is "tap", otherwise select. If no OnTouchDown
	/// exists in the scene, all three stay hidden.
	/// </summary>
	void SetupTouchSetting()
	{
		if(SelectObject != null)
		{
			SelectObject.SetActiveRecursively(false);
		}
			
		if(DragObject != null)
		{
			DragObject.SetActiveRecursively(false);
		}
		if(TapObject != null)
		{
			TapObject.SetActiveRecursively(false);
		}
		
		
		OnTouchDown onTouchDown = FindObjectOfType(typeof(OnTouchDown)) as OnTouchDown;
		if(onTouchDown)
		{
			if(onTouchDown.useDrag)
			{
				if(DragObject != null)
				{
					DragObject.SetActiveRecursively(true);
				}
			}
			else if(GlobalData.DragOffString == "tap")
			{
				if(TapObject != null)
				{
					TapObject.SetActiveRecursively(true);
				}
			}
			else if(SelectObject != null)
			{
				SelectObject.SetActiveRecursively(true);
			}
		}
	}
	public void PauseMenu_TileSelect()
	{
		PlayerStatus.Singleton.TileSelectTypeDelegate();
		SetupTouchSetting();
	}
	public void PauseMenu_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	
	public void ActCompleteEnter()
	{
		if(GridManager.Singleton.GameModeType != GameModeType.Campaign)
		{
			foreach(GameObject disable in SurvivalDisables)
			{
				disable.SetActiveRecursively(false);
			}
		}
		// The buttons reset here are the ones under PauseMenu, not ActCompleteMenu.
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		MenuRootEnter();
		SetupTouchSetting();
		ActCompleteMenu.animation.Play(ActCompleteEnterClip.name);
		// This coroutine only waits for the clip; nothing follows the wait.
		StartCoroutine(ActCompleteCoroutine());
	}
	
	IEnumerator ActCompleteCoroutine()
	{
		yield return new WaitForSeconds(ActCompleteEnterClip.length);
	}
	
	
	public void ActCompleteExit(string message)
	{
		MenuRootExit();
		ActCompleteMenu.animation.Play(ActCompleteExitClip.name);
		// The overload that takes a message forwards it to PlayerStatus after the exit clip's
		// length.
		StartCoroutine(ActCompleteCoroutine(message));
	}
	
	IEnumerator ActCompleteCoroutine(string message)
	{
		yield return new WaitForSeconds(ActCompleteExitClip.length);
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	public void ActComplete_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	public void ActComplete_Achievements()
	{
		OpenAchievements();
	}
	public void ActComplete_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	public void ChapterCompleteEnter()
	{
		if(GridManager.Singleton.GameModeType != GameModeType.Campaign)
		{
			foreach(GameObject disable in SurvivalDisables)
			{
				disable.SetActiveRecursively(false);
			}
		}
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		MenuRootEnter();
		SetupTouchSetting();
		ChapterCompleteMenu.animation.Play(ChapterCompleteEnterClip.name);
		StartCoroutine(ChapterCompleteCoroutine());
	}
	
	IEnumerator ChapterCompleteCoroutine()
	{
		yield return new WaitForSeconds(ChapterCompleteEnterClip.length);
	}
	
	public void ChapterCompleteExit(string message)
	{
		MenuRootExit();
		ChapterCompleteMenu.animation.Play(ChapterCompleteExitClip.name);
		StartCoroutine(ChapterCompleteCoroutine(message));
	}
	
	IEnumerator ChapterCompleteCoroutine(string message)
	{
		yield return new WaitForSeconds(ChapterCompleteExitClip.length);
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	public void ChapterComplete_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	public void ChapterComplete_Achievements()
	{
		OpenAchievements();
	}
	public void ChapterComplete_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	public void ChapterComplete_NextLevel()
	{
		AssetBundleLevelLoad assetBundleLevelLoad = FindObjectOfType(typeof(AssetBundleLevelLoad)) as AssetBundleLevelLoad;
		
		// Restart variables are reset before the loader check, so they are cleared even when the
		// loader is missing.
		GlobalData.ResetRestartVariables();
		
		if(!assetBundleLevelLoad)
		{
			Debug.LogError("Could not find AssetBundleLevelLoad - Something broke trying to load next level");	
			return;
		}
		
		// The next level's name is used as the method name sent to the loader.
		assetBundleLevelLoad.SendMessage(GridManager.Singleton.NextLevelName);
	}
	
	public void FailureEnter()
	{
		if(GridManager.Singleton.GameModeType != GameModeType.Campaign)
		{
			foreach(GameObject disable in SurvivalDisables)
			{
				disable.SetActiveRecursively(false);
			}
		}
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		MenuRootEnter();
		SetupTouchSetting();
		FailureMenu.animation.Play(FailureEnterClip.name);
		StartCoroutine(FailureEnterCoroutine());
	}
	
	IEnumerator FailureEnterCoroutine()
	{
		yield return new WaitForSeconds(FailureEnterClip.length);
	}
	
	public void FailureExit(string message)
	{
		MenuRootExit();
		FailureMenu.animation.Play(FailureExitClip.name);
		StartCoroutine(FailureExitCoroutine());
	}
	
	IEnumerator FailureExitCoroutine()
	{
		yield return new WaitForSeconds(FailureExitClip.length);
	}
	
	public void Failure_RestartLevel()
	{
		PlayerStatus.Singleton.RestartLevel();
	}
	public void Failure_RestartBlock()
	{
		// Starts the failure menu's exit animation and restarts the block right away, without
		// waiting for the clip to finish.
		FailureExit(string.Empty);
		PlayerStatus.Singleton.RestartBlock();
		
	}
	public void Failure_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	public void Failure_Achievements()
	{
		OpenAchievements();
	}
	public void Failure_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	public void SurvivalVictoryEnter()
	{
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		// Survival screens open the root without its frame animation.
		MenuRootEnter(false);
		SetupTouchSetting();
		SurvivalVictoryMenu.animation.Play(SurvivalVictoryEnterClip.name);
		StartCoroutine(SurvivalVictoryCoroutine());
	}
	
	IEnumerator SurvivalVictoryCoroutine()
	{
		yield return new WaitForSeconds(SurvivalVictoryEnterClip.length);
	}
	
	public void SurvivalVictoryExit(string message)
	{
		MenuRootExit(false);
		SurvivalVictoryMenu.animation.Play(SurvivalVictoryExitClip.name);
		StartCoroutine(SurvivalVictoryCoroutine(message));
	}
	
	IEnumerator SurvivalVictoryCoroutine(string message)
	{
		yield return new WaitForSeconds(SurvivalVictoryExitClip.length);
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	public void SurvivalVictory_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	public void SurvivalVictory_Achievements()
	{
		OpenAchievements();
	}
	public void SurvivalVictory_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	
	
	public void SurvivalFailureEnter()
	{
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		MenuRootEnter(false);
		SetupTouchSetting();
		SurvivalFailureMenu.animation.Play(SurvivalFailureEnterClip.name);
		StartCoroutine(SurvivalFailureCoroutine());
	}
	
	IEnumerator SurvivalFailureCoroutine()
	{
		yield return new WaitForSeconds(SurvivalFailureEnterClip.length);
	}
	
	public void SurvivalFailureExit(string message)
	{
		MenuRootExit(false);
		SurvivalFailureMenu.animation.Play(SurvivalFailureExitClip.name);
		StartCoroutine(SurvivalFailureCoroutine(message));
	}
	
	IEnumerator SurvivalFailureCoroutine(string message)
	{
		yield return new WaitForSeconds(SurvivalFailureExitClip.length);
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	public void SurvivalFailure_MainMenu()
	{
		PlayerStatus.Singleton.MainMenu();
	}
	public void SurvivalFailure_Achievements()
	{
		OpenAchievements();
	}
	public void SurvivalFailure_Leaderboards()
	{
		OpenLeaderboard();
	}
	
	
	
	public void SurvivalFailureScoreEnter()
	{
		foreach(MenuButtonCallback callback in PauseMenu.GetComponentsInChildren<MenuButtonCallback>())
		{
			callback.ResetButton();
		}
		MenuRootEnter(false);
		SetupTouchSetting();
		SurvivalFailureScore.animation.Play(SurvivalFailureScoreEnterClip.name);
		StartCoroutine(SurvivalFailureScoreCoroutine());
	}
	
	IEnumerator SurvivalFailureScoreCoroutine()
	{
		yield return new WaitForSeconds(SurvivalFailureScoreEnterClip.length);
	}
	
	public void SurvivalFailureScoreExit(string message)
	{
		MenuRootExit(false);
		SurvivalFailureScore.animation.Play(SurvivalFailureScoreExitClip.name);
		StartCoroutine(SurvivalFailureScoreCoroutine(message));
	}
	
	IEnumerator SurvivalFailureScoreCoroutine(string message)
	{
		yield return new WaitForSeconds(SurvivalFailureScoreExitClip.length);
		PlayerStatus.Singleton.SendMessage(message);
	}
	
	public void SurvivalFailureScoreSetText(BlockStats score)
	{
		Debug.Log("Showing block score - " + GlobalStats.CurrentBlockIndex);
		// The score text pairs the stored stats for the current block index with the score passed
		// in.
		SurvivalFailureScoreText.SetupScoreData(GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex],score);	
	}
	
	void DoDefaultDisables()
	{
		foreach(GameObject obj in DefaultDisables)
		{
			// Null entries in DefaultDisables are skipped.
			if(obj == null) continue;
			
			obj.SetActiveRecursively(false);
		}
	}
	
	void DoSteamDisables()
	{
		
	}
	
	public void UpdateLoadingText()
	{
		if(!LoadingTextRoot)
			return;
		
		// The first call only shows the loading mesh; the dots start animating on later calls.
		if(!mLoadTextActive)
		{
			mLoadTextActive = true;
			LoadingMesh.gameObject.SetActiveRecursively(true);
			return;
		}
		
		// Each call advances one step through four states. Calls 2, 3 and 4 show one, two and
		// three dots; call 5 wraps to zero and hides them all.
		mNumDotsActive++;
		if(mNumDotsActive > mMaxDots)
		{
			mNumDotsActive = 0;
		}
		switch(mNumDotsActive)
		{
			case 0:
			default:
				LoadDotOneMesh.gameObject.SetActiveRecursively(false);
				LoadDotTwoMesh.gameObject.SetActiveRecursively(false);
				LoadDotThreeMesh.gameObject.SetActiveRecursively(false);
				break;
			
			case 1:
				// Only dot one is switched on, since case 0 has already hidden every dot before
				// the count climbs again.
				LoadDotOneMesh.gameObject.SetActiveRecursively(true);
				break;
			
			case 2:
				LoadDotOneMesh.gameObject.SetActiveRecursively(true);
				LoadDotTwoMesh.gameObject.SetActiveRecursively(true);
				break;
			
			case 3:
				LoadDotOneMesh.gameObject.SetActiveRecursively(true);
				LoadDotTwoMesh.gameObject.SetActiveRecursively(true);
				LoadDotThreeMesh.gameObject.SetActiveRecursively(true);
				break;
		}
		
	}
}
