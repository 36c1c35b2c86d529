// Stand-in for the Unity engine (3.x API): EngineHost, what plays the engine's part for the console host and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine: registers the levels (scenes built by code) and the web servers, steps the
	/// frame loop, feeds the mouse and keyboard, and shows what the GUI drew.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>
		/// A web server stand-in: the reply to a request.
		/// </summary>
		public delegate string WebHandler(string url, WWWForm form);

		/// <summary>
		/// A mouse press or release, a key press or typed text, for a coming frame.
		/// </summary>
		private sealed class PendingInput
		{
			internal int mButton = -1;
			internal bool mDown;
			internal KeyCode mKey;
			internal string mText;
		}

		/// <summary>
		/// Seconds of real time per frame.
		/// </summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>
		/// The texts that GUI.Label and GUILayout.Label drew in the last frame.
		/// </summary>
		public static List<string> GuiLabels = new List<string>();

		/// <summary>
		/// The exceptions scripts threw since the last Reset; each is also written to standard output
		/// and, as in the engine, stops only the message or coroutine that threw it.
		/// </summary>
		public static List<Exception> Exceptions = new List<Exception>();

		internal static int mFrame;
		internal static int mHoldAwake;
		internal static AsyncOperation mPendingLevel;
		private static string mPendingLevelName;
		private static float mFixedTime;
		private static List<string> mLevels = new List<string>();
		private static Dictionary<string, Action> mBuilders = new Dictionary<string, Action>();
		private static Dictionary<string, WebHandler> mServers = new Dictionary<string, WebHandler>();
		private static List<WWW> mRequests = new List<WWW>();
		private static List<Object> mDestroyObjects = new List<Object>();
		private static List<float> mDestroyTimes = new List<float>();
		private static List<PendingInput> mNextInput = new List<PendingInput>();
		private static List<PendingInput> mLaterInput = new List<PendingInput>();
		private static Collider mMouseOver;

		#region Levels
		/// <summary>
		/// Makes a level loadable by name; build creates its objects. Levels are numbered in the
		/// order they are first registered (the number OnLevelWasLoaded gets).
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!mBuilders.ContainsKey(name))
			{
				mLevels.Add(name);
			}
			mBuilders[name] = build;
		}

		public static bool HasScene(string name)
		{
			return mBuilders.ContainsKey(name);
		}

		/// <summary>
		/// Loads the level now: destroys every object not kept by DontDestroyOnLoad (prefabs stay),
		/// builds the level, wakes its scripts once all of it is built, then sends OnLevelWasLoaded.
		/// </summary>
		public static void LoadScene(string name)
		{
			if (!HasScene(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in GameObject.mAll.ToArray())
			{
				if (!go.mDestroyed && (object)go.transform.parent == null && !go.mKeepOnLoad && !go.mIsPrefab)
				{
					go.DestroyNow();
				}
			}
			Time.mLevelLoadTime = Time.mTime;
			Application.mLoadedLevelName = name;
			GUI.mFocus = 0;
			mHoldAwake++;
			try
			{
				mBuilders[name]();
			}
			finally
			{
				mHoldAwake--;
			}
			foreach (MonoBehaviour mb in Scripts())
			{
				mb.TryAwake();
			}
			object level = mLevels.IndexOf(name);
			foreach (MonoBehaviour mb in Scripts())
			{
				if (mb.mRunning)
				{
					Messages.Send(mb, "OnLevelWasLoaded", level);
				}
			}
		}

		/// <summary>
		/// A load asked by Application.LoadLevel(Async): it takes place at the end of the frame.
		/// </summary>
		internal static AsyncOperation RequestLevel(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (!HasScene(name))
			{
				LoadScene(name);
				op.isDone = true;
				return op;
			}
			mPendingLevelName = name;
			mPendingLevel = op;
			return op;
		}

		/// <summary>
		/// A root object that is an asset rather than part of the scene: neither it nor anything put
		/// below it runs or is found, until Instantiate copies it into the scene. Components added
		/// to it (or to children already parented to it) get no Awake. Prefabs survive level loads.
		/// </summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.mIsPrefab = true;
			return go;
		}
		#endregion

		#region Frames
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// Steps as many frames as cover that much real time.
		/// </summary>
		public static void StepSeconds(float seconds)
		{
			Step((int)Math.Ceiling(seconds / FrameStep - 0.001f));
		}

		/// <summary>
		/// One frame: time, input, web replies and the pointer's messages, Start, FixedUpdate (with
		/// physics and the WaitForFixedUpdate coroutines) for each fixed step due, Update, coroutines,
		/// the engine components, LateUpdate, OnGUI, WaitForEndOfFrame coroutines, destroys, then a
		/// level load.
		/// </summary>
		private static void Frame()
		{
			mFrame++;
			Time.mDeltaTime = FrameStep * Time.timeScale;
			Time.mTime += Time.mDeltaTime;
			List<PendingInput> input = mNextInput;
			mNextInput = mLaterInput;
			mLaterInput = new List<PendingInput>();
			foreach (PendingInput i in input)
			{
				if (i.mButton >= 0)
				{
					Input.mMouseHeld[i.mButton] = i.mDown;
				}
				else if (i.mText == null)
				{
					Input.mKeysDown.Add(i.mKey);
				}
			}
			WWW[] requests = mRequests.ToArray();
			mRequests.Clear();
			foreach (WWW request in requests)
			{
				request.Answer();
			}
			SendMouseEvents();

			RunStarts();
			float step = Time.fixedDeltaTime;
			while (mFixedTime + step <= Time.mTime + step * 0.001f)
			{
				mFixedTime += step;
				float frameDelta = Time.mDeltaTime;
				Time.mDeltaTime = step;
				SendToScripts("FixedUpdate");
				Physics.Simulate();
				Coroutine.Run(Coroutine.Phase.FixedUpdate);
				Time.mDeltaTime = frameDelta;
			}
			RunStarts();
			SendToScripts("Update");
			Coroutine.Run(Coroutine.Phase.Update);
			foreach (Component c in Component.mAll.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (!c.mDestroyed && c.gameObject.IsLive && (b == null || b.enabled))
				{
					c.EngineUpdate(Time.mDeltaTime);
				}
			}
			SendToScripts("LateUpdate");
			RunGui(input);
			Coroutine.Run(Coroutine.Phase.EndOfFrame);
			RunDestroys();
			if (mPendingLevelName != null)
			{
				string level = mPendingLevelName;
				AsyncOperation op = mPendingLevel;
				mPendingLevelName = null;
				mPendingLevel = null;
				LoadScene(level);
				op.isDone = true;
			}
			Input.EndFrame();
		}

		/// <summary>
		/// The pointer's messages to the nearest collider on the main camera's ray through the mouse:
		/// OnMouseExit to the one it left, OnMouseEnter to the one it came onto, then OnMouseOver to the
		/// one under it, each frame.
		/// </summary>
		private static void SendMouseEvents()
		{
			Collider hit = null;
			RaycastHit info;
			if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out info))
			{
				hit = info.collider;
			}
			if (hit != mMouseOver)
			{
				if (mMouseOver != null)
				{
					mMouseOver.gameObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				}
				mMouseOver = hit;
				if (hit != null)
				{
					hit.gameObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
				}
			}
			if (hit != null)
			{
				hit.gameObject.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Every live script, in the order they were added.
		/// </summary>
		private static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component c in Component.mAll)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					scripts.Add(mb);
				}
			}
			return scripts;
		}

		/// <summary>
		/// Sends Start to the running scripts that have not had it, including those their Starts add.
		/// </summary>
		private static void RunStarts()
		{
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour mb in Scripts())
				{
					if (mb.mRunning && !mb.mStarted)
					{
						mb.mStarted = true;
						started = true;
						Messages.Send(mb, "Start", null);
					}
				}
			}
		}

		/// <summary>
		/// Sends the message to every running, started script.
		/// </summary>
		private static void SendToScripts(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
			{
				if (mb.mRunning && mb.mStarted)
				{
					Messages.Send(mb, message, null);
				}
			}
		}

		/// <summary>
		/// One OnGUI pass for each input event of the frame (mouse button 0, keys, typed characters),
		/// then the repaint pass, whose labels make GuiLabels.
		/// </summary>
		private static void RunGui(List<PendingInput> input)
		{
			foreach (PendingInput i in input)
			{
				if (i.mButton == 0)
				{
					GuiPass(new Event(i.mDown ? EventType.MouseDown : EventType.MouseUp, KeyCode.None, '\0'));
				}
				else if (i.mText != null)
				{
					foreach (char ch in i.mText)
					{
						GuiPass(new Event(EventType.KeyDown, KeyCode.None, ch));
					}
				}
				else if (i.mButton < 0)
				{
					GuiPass(new Event(EventType.KeyDown, i.mKey, '\0'));
				}
			}
			GuiLabels.Clear();
			GuiPass(new Event(EventType.Repaint, KeyCode.None, '\0'));
			Event.current = null;
		}

		private static void GuiPass(Event e)
		{
			Event.current = e;
			GUI.BeginPass();
			SendToScripts("OnGUI");
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			mDestroyObjects.Add(obj);
			mDestroyTimes.Add(time);
		}

		/// <summary>
		/// Destroys what is due, including what the OnDestroy messages ask to destroy.
		/// </summary>
		private static void RunDestroys()
		{
			while (true)
			{
				List<Object> due = new List<Object>();
				for (int i = mDestroyObjects.Count - 1; i >= 0; i--)
				{
					if (mDestroyTimes[i] <= Time.mTime)
					{
						due.Insert(0, mDestroyObjects[i]);
						mDestroyObjects.RemoveAt(i);
						mDestroyTimes.RemoveAt(i);
					}
				}
				if (due.Count == 0)
				{
					return;
				}
				foreach (Object obj in due)
				{
					obj.DestroyNow();
				}
			}
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e.ToString());
		}
		#endregion

		#region Input
		/// <summary>
		/// Moves the mouse, in screen pixels with the origin at the bottom left.
		/// </summary>
		public static void SetMousePosition(float x, float y)
		{
			Input.mMousePosition = new Vector3(x, y, 0f);
		}

		/// <summary>
		/// Presses or releases a mouse button in the next frame.
		/// </summary>
		public static void SetMouseButton(int button, bool down)
		{
			PendingInput i = new PendingInput();
			i.mButton = button;
			i.mDown = down;
			mNextInput.Add(i);
		}

		/// <summary>
		/// Presses the key in the next frame only.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			PendingInput i = new PendingInput();
			i.mKey = key;
			mNextInput.Add(i);
		}

		/// <summary>
		/// Types the text into the focused GUI text field in the next frame ('\b' deletes).
		/// </summary>
		public static void TypeText(string text)
		{
			PendingInput i = new PendingInput();
			i.mText = text;
			mNextInput.Add(i);
		}

		/// <summary>
		/// Moves the mouse to x, y, presses button 0 in the next frame and releases it in the one after.
		/// </summary>
		public static void Click(float x, float y)
		{
			SetMousePosition(x, y);
			SetMouseButton(0, true);
			PendingInput up = new PendingInput();
			up.mButton = 0;
			mLaterInput.Add(up);
		}
		#endregion

		#region Web
		/// <summary>
		/// Answers the WWW requests to this address, or to any address that starts with it.
		/// </summary>
		public static void RegisterServer(string url, WebHandler handler)
		{
			mServers[url] = handler;
		}

		/// <summary>
		/// The handler of the exact address, else of the longest registered address it starts with.
		/// </summary>
		internal static WebHandler FindServer(string url)
		{
			WebHandler handler;
			if (mServers.TryGetValue(url, out handler))
			{
				return handler;
			}
			string best = null;
			foreach (string prefix in mServers.Keys)
			{
				if (url.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length))
				{
					best = prefix;
				}
			}
			return best == null ? null : mServers[best];
		}

		internal static void QueueRequest(WWW request)
		{
			mRequests.Add(request);
		}
		#endregion

		#region Inspection and reset
		/// <summary>
		/// The live objects of the scene (prefabs left out).
		/// </summary>
		public static List<GameObject> AllGameObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject go in GameObject.mAll)
			{
				if (!go.InPrefab)
				{
					all.Add(go);
				}
			}
			return all;
		}

		/// <summary>
		/// Drops every object (kept and prefab ones too) without sending them any message, and clears
		/// the levels, servers, requests, input, GUI state, time (timeScale back to 1) and exceptions.
		/// PlayerPrefs and FrameStep stay.
		/// </summary>
		public static void Reset()
		{
			foreach (Component c in Component.mAll)
			{
				c.mDestroyed = true;
			}
			foreach (GameObject go in GameObject.mAll)
			{
				go.mDestroyed = true;
			}
			Component.mAll.Clear();
			GameObject.mAll.Clear();
			Coroutine.Clear();
			mLevels.Clear();
			mBuilders.Clear();
			mServers.Clear();
			mRequests.Clear();
			mDestroyObjects.Clear();
			mDestroyTimes.Clear();
			mNextInput.Clear();
			mLaterInput.Clear();
			mMouseOver = null;
			mPendingLevelName = null;
			mPendingLevel = null;
			mHoldAwake = 0;
			mFrame = 0;
			mFixedTime = 0f;
			Input.Clear();
			GUI.mFocus = 0;
			Event.current = null;
			GuiLabels.Clear();
			Exceptions.Clear();
			Time.mTime = 0f;
			Time.mDeltaTime = 0f;
			Time.mLevelLoadTime = 0f;
			Time.timeScale = 1f;
			Application.mLoadedLevelName = string.Empty;
		}
		#endregion
	}
}
