using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's commands, one a line: it does the engine's part for each (frames, pointer, keys,
/// buttons, level loads) and prints a text view of the screen in place of drawing it.
/// Input commands that need frames to be seen (down, up, click, key, type) run them.
/// </summary>
public class HostConsole
{
	private TextWriter mOut;

	public HostConsole(TextWriter output)
	{
		mOut = output;
	}

	/// <summary>
	/// Runs one command line; blank lines and lines starting with # are skipped.
	/// </summary>
	public void Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}

		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "frames":
				EngineHost.Step(int.Parse(words[1]));
				break;
			case "seconds":
				EngineHost.StepSeconds(Number(words[1]));
				break;
			case "mouse":
				EngineHost.SetMousePosition(Number(words[1]), Number(words[2]));
				break;
			case "down":
				EngineHost.SetMouseButton(0, true);
				EngineHost.Step(1);
				break;
			case "up":
				EngineHost.SetMouseButton(0, false);
				EngineHost.Step(1);
				break;
			case "click":
				EngineHost.Click(Number(words[1]), Number(words[2]));
				EngineHost.Step(2);
				break;
			case "tile":
				PointAtTile(int.Parse(words[1]));
				break;
			case "button":
				PressButton(rest);
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				EngineHost.Step(1);
				break;
			case "type":
				EngineHost.TypeText(rest);
				EngineHost.Step(1);
				break;
			case "show":
				Show();
				break;
			case "load":
				EngineHost.LoadScene(words[1]);
				break;
			case "seed":
				UnityEngine.Random.seed = int.Parse(words[1]);
				break;
			default:
				mOut.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Puts the pointer on the screen point of the grid cell, as the main camera sees it.
	/// </summary>
	private void PointAtTile(int index)
	{
		GameGrid grid = GridManager.Singleton.CurrentGrid;
		if (grid == null || Camera.main == null)
		{
			mOut.WriteLine("No grid on screen");
			return;
		}

		Vector3 point = Camera.main.WorldToScreenPoint(grid.GetPositionFromIndex(index));
		EngineHost.SetMousePosition(point.x, point.y);
	}

	/// <summary>
	/// Presses the button on the active object of that name (a copy's name without its "(Clone)"):
	/// an EZ GUI button as the plug-in does, a MenuButtonCallback with the mouse messages the engine
	/// sends over a collider when it is clicked.
	/// </summary>
	private void PressButton(string name)
	{
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (!go.active || (go.name != name && go.name != name + "(Clone)"))
			{
				continue;
			}

			UIButton button = go.GetComponent<UIButton>();
			if (button != null)
			{
				button.Press();
				return;
			}

			if (go.GetComponent<MenuButtonCallback>() != null && InShownMenu(go))
			{
				go.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}

		mOut.WriteLine("No button named " + name + " on screen");
	}

	#region Screen view
	/// <summary>
	/// Prints what the screen would show: the scene, the grid as rows of tile types and what plays
	/// on it, score and moves, the item bar (each button with its screen point), the drag line and
	/// tile cursors shown, the menus shown, the cues playing, the texts of active TextMeshes and the
	/// GUI labels.
	/// </summary>
	private void Show()
	{
		mOut.WriteLine("scene " + Application.loadedLevelName + "  time " + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture) + (Time.timeScale == 0f ? "  (paused)" : ""));

		GridManager gridManager = UnityEngine.Object.FindObjectOfType(typeof(GridManager)) as GridManager;
		if (gridManager != null)
		{
			ShowLevel(gridManager);
		}

		List<string> cues = new List<string>();
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(AudioSourceCue)))
		{
			cues.Add(((AudioSourceCue)found).CueName);
		}
		mOut.WriteLine("cues: " + (cues.Count == 0 ? "none" : string.Join(", ", cues.ToArray())));

		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			TextMesh text = go.GetComponent<TextMesh>();
			if (go.active && text != null && !string.IsNullOrEmpty(text.text))
			{
				mOut.WriteLine("text " + go.name + ": " + text.text);
			}
		}

		foreach (string label in EngineHost.GuiLabels)
		{
			mOut.WriteLine("label: " + label);
		}
	}

	private void ShowLevel(GridManager gridManager)
	{
		GameGrid grid = gridManager.CurrentGrid;
		if (grid != null)
		{
			mOut.WriteLine("block " + gridManager.CurrentBlock.name + "  " + grid.NumberOfRows + "x" + grid.NumberOfColumns);
			int width = 2;
			foreach (Tile tile in grid.GridTiles)
			{
				if (tile != null && tile.TileType.Length >= width)
				{
					width = tile.TileType.Length + 1;
				}
			}
			for (int row = 0; row < grid.NumberOfRows; row++)
			{
				string cells = string.Empty;
				for (int col = 0; col < grid.NumberOfColumns; col++)
				{
					Tile tile = grid.GridTiles[row * grid.NumberOfColumns + col];
					cells += (tile == null ? "." : tile.TileType).PadRight(width);
				}
				mOut.WriteLine((row * grid.NumberOfColumns).ToString().PadLeft(3) + " | " + cells.TrimEnd());
			}
			ShowEffects(grid);
		}

		if (GlobalStats.BlockStats != null && GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex] != null)
		{
			BlockStats stats = GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex];
			mOut.WriteLine("score " + stats.Score + "  total " + LevelStats.Singleton.AddUpStats().Score + "  moves " + stats.NumTileMoves + "  actions " + gridManager.PlayerActions);
		}

		PlayerStatus player = PlayerStatus.Singleton;
		if (player.ItemMenu != null)
		{
			string items = player.ItemMenu.gameObject.active ? "items:" : "items (hidden):";
			for (int i = 0; i < player.ItemMenu.Count; i++)
			{
				Vector3 point = player.ItemCamera.WorldToScreenPoint(player.ItemMenu.GetItem(i).transform.position);
				items += " [" + player.ItemMenu.GetItem(i).gameObject.name.Replace("(Clone)", "") + " " + point.x.ToString("0", CultureInfo.InvariantCulture) + " " + point.y.ToString("0", CultureInfo.InvariantCulture) + "]";
			}
			if (player.CurrentItem != null)
			{
				items += "  ready: " + player.CurrentItem.ItemType;
			}
			mOut.WriteLine(items);
		}

		DragLineManager dragLine = UnityEngine.Object.FindObjectOfType(typeof(DragLineManager)) as DragLineManager;
		if (dragLine != null && dragLine.LineRendererObject.active)
		{
			mOut.WriteLine("drag line: shown");
		}
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(Cursor)))
		{
			Cursor cursor = (Cursor)found;
			if (cursor.MainAttachTile != null)
			{
				mOut.WriteLine("cursor " + cursor.name.Replace("(Clone)", "") + " on cell " + cursor.MainAttachTile.GridIndex);
			}
		}

		List<string> menus = new List<string>();
		foreach (KeyValuePair<GameObject, AnimationClip> menu in Menus(GameMenuManager.Singleton))
		{
			if (IsShown(menu.Key, menu.Value))
			{
				menus.Add(menu.Key.name);
			}
		}
		mOut.WriteLine("menus: " + (menus.Count == 0 ? "none" : string.Join(", ", menus.ToArray())));
		ShowObjects(gridManager.CurrentBlock);
	}

	/// <summary>
	/// What is drawn of the block on screen besides its tiles: each shown object of the block or
	/// spawned on its grid with its material and mesh (whether its clip plays, how far it is
	/// turned, the cell it stands on), then the particle effects playing and what they are on, if
	/// anything, the hurt tiles with their health and event, and the off-map attackers with their
	/// health.
	/// </summary>
	private void ShowObjects(CampaignBlock block)
	{
		if (block == null)
		{
			return;
		}
		List<string> effects = new List<string>();
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			ParticleEffect effect = go.GetComponent<ParticleEffect>();
			if (go.active && effect != null)
			{
				effects.Add(go.name.Replace("(Clone)", "") + (go.transform.parent != null ? " on " + go.transform.parent.name.Replace("(Clone)", "") : ""));
			}
			// Objects spawned during play stand on their own, on the grid they were given.
			MeshFilter mesh = go.GetComponent<MeshFilter>();
			BlockObject spawned = go.transform.parent == null ? go.GetComponent<BlockObject>() : null;
			bool onBlock = spawned != null ? spawned.GameGrid == block.GameGrid : go.transform.parent != null && go.transform.IsChildOf(block.transform);
			if (!go.active || mesh == null || go.renderer == null || !onBlock)
			{
				continue;
			}
			string line = "object " + go.name.Replace("(Clone)", "") + ": " + go.renderer.sharedMaterial.name + ", " + mesh.mesh.name;
			if (spawned != null && block.GameGrid != null)
			{
				int cell = block.GetClosestIndexToPosition(go.transform.position);
				line += (block.GetPositionFromIndex(cell) - go.transform.position).magnitude < 0.75f ? ", on cell " + cell : "";
			}
			if (go.animation != null && go.animation.isPlaying)
			{
				line += ", playing";
			}
			if (go.transform.localEulerAngles != Vector3.zero)
			{
				line += ", turned " + go.transform.localEulerAngles.y.ToString("0", CultureInfo.InvariantCulture);
			}
			mOut.WriteLine(line);
		}
		if (effects.Count > 0)
		{
			mOut.WriteLine("effects: " + string.Join(", ", effects.ToArray()));
		}
		if (block.GameGrid == null)
		{
			return;
		}
		List<string> hurt = new List<string>();
		foreach (Tile tile in block.GameGrid.GridTiles)
		{
			if (tile != null && tile.CurrentHealth < tile.Blueprint.StartingHealth)
			{
				hurt.Add(tile.GridIndex + " " + tile.TileType + " " + tile.CurrentHealth + (tile.ActiveEvent != null ? " " + tile.ActiveEvent.TileEventName : ""));
			}
		}
		if (hurt.Count > 0)
		{
			mOut.WriteLine("hurt: " + string.Join(", ", hurt.ToArray()));
		}
		if (block.GameGrid.OffmapAttackers.Count > 0)
		{
			List<string> attackers = new List<string>();
			foreach (Tile attacker in block.GameGrid.OffmapAttackers)
			{
				attackers.Add(attacker.TileType + " " + attacker.CurrentHealth);
			}
			mOut.WriteLine("off-map: " + string.Join(", ", attackers.ToArray()));
		}
	}

	/// <summary>
	/// What plays on the board: the tiles' events by cell, and the sounds playing from their own
	/// objects with their volume and pitch. A line is left out when nothing of its kind plays.
	/// </summary>
	private void ShowEffects(GameGrid grid)
	{
		string events = string.Empty;
		foreach (Tile tile in grid.GridTiles)
		{
			if (tile != null && tile.ActiveEvent != null)
			{
				events += " " + tile.GridIndex + " " + tile.ActiveEvent.TileEventName;
			}
		}
		string sounds = string.Empty;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			AudioSource source = go.GetComponent<AudioSource>();
			if (go.active && source != null && source.isPlaying && go.GetComponent<AudioSourceCue>() == null)
			{
				sounds += string.Format(CultureInfo.InvariantCulture, " {0} volume {1:0.00} pitch {2:0.00}", go.name, source.volume, source.pitch);
			}
		}
		foreach (string line in new string[] { "events:" + events, "sounds:" + sounds })
		{
			if (line.Contains(" "))
			{
				mOut.WriteLine(line);
			}
		}
	}

	/// <summary>
	/// The menus with their enter clips.
	/// </summary>
	private static List<KeyValuePair<GameObject, AnimationClip>> Menus(GameMenuManager menus)
	{
		List<KeyValuePair<GameObject, AnimationClip>> all = new List<KeyValuePair<GameObject, AnimationClip>>();
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.PauseMenu, menus.PauseMenuEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.ActCompleteMenu, menus.ActCompleteEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.ChapterCompleteMenu, menus.ChapterCompleteEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.FailureMenu, menus.FailureEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.SurvivalVictoryMenu, menus.SurvivalVictoryEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.SurvivalFailureMenu, menus.SurvivalFailureEnterClip));
		all.Add(new KeyValuePair<GameObject, AnimationClip>(menus.SurvivalFailureScore, menus.SurvivalFailureScoreEnterClip));
		return all;
	}

	/// <summary>
	/// The menus slide in and out with their clips, which hold their last pose: a menu is shown
	/// while its enter clip holds.
	/// </summary>
	private static bool IsShown(GameObject menu, AnimationClip enterClip)
	{
		return menu != null && enterClip != null && menu.animation != null && menu.animation.IsPlaying(enterClip.name);
	}

	/// <summary>
	/// A button of a menu is on screen only while its menu is shown.
	/// </summary>
	private static bool InShownMenu(GameObject button)
	{
		GameMenuManager menus = UnityEngine.Object.FindObjectOfType(typeof(GameMenuManager)) as GameMenuManager;
		if (menus == null)
		{
			return true;
		}

		foreach (KeyValuePair<GameObject, AnimationClip> menu in Menus(menus))
		{
			for (Transform t = button.transform; t != null; t = t.parent)
			{
				if (menu.Key != null && t.gameObject == menu.Key)
				{
					return IsShown(menu.Key, menu.Value);
				}
			}
		}
		return true;
	}
	#endregion
}
