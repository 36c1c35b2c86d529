/*
 * Shows an in-game bug report form that pauses game time while open, checks its fields and posts
 * them as a web form. OpenBugWindow raises the show flag, and OnGUI then draws the form on each
 * GUI pass. Submit starts a WWW request and sets the sending flag, and later passes poll that
 * request. When it finishes, or on Cancel, the window closes and the time scale saved before
 * pausing is restored.
 */
using UnityEngine;


public class SubmitBug : MonoBehaviour {

	
	private bool mShowBugWindow;

	private string bugTitle = string.Empty;
	private string bugDescription = string.Empty;
	private string reproBody = string.Empty;

	private string errorText = string.Empty;

	public GUIStyle BugWindowStyle;
	public GUIStyle BugLabelStyle;
	public GUIStyle BugTextStyle;
	public GUIStyle BugButtonStyle;
	
	
	public string DefaultDescriptionBody;
	public string DefaultReproBody;

	public Rect WindowRect;
	
	
	void Start()
	{
		// OnGUI does not run while the object is inactive, so the form stays hidden until the
		// object is activated again.
		gameObject.SetActiveRecursively(false);
	}
	
	public void OpenBugWindow()
	{
		// Reopening a window that is already shown keeps any text typed so far.
		if(!mShowBugWindow) ClearFields();
		mShowBugWindow = true;
	}
	
	void ClearFields()
	{
		bugTitle = string.Empty;
		bugDescription = DefaultDescriptionBody;
		reproBody = DefaultReproBody;
	}

	private bool sending = false;

	private float startingTimeScale;
	private WWW mBugSubmit;
	
	void OnGUI()
	{
		if(!mShowBugWindow) return;
		
		// Skipping a zero scale keeps this code's own pause from overwriting the saved value. For
		// example, at 1.0 the first pass saves 1.0 and sets 0, and later passes leave 1.0 saved.
		if(Time.timeScale > 0.0f)
			startingTimeScale = Time.timeScale;
		
		
		Time.timeScale = 0.0f;

		GUILayout.BeginArea(WindowRect, BugWindowStyle);
		
		
		GUILayout.BeginHorizontal(GUILayout.Height(30f));
		
		GUILayout.Label("Title:", BugLabelStyle, GUILayout.MaxWidth(60f));
		
		string temp = GUILayout.TextField(bugTitle);
		
		if(temp != bugTitle)
		{
			bugTitle = temp;
		}
		
		GUILayout.EndHorizontal();
		
		
		GUILayout.Label("Description of bug", BugLabelStyle);
		
		temp = GUILayout.TextArea(bugDescription, GUILayout.MinHeight(120f));

		if(temp != bugDescription)
		{
			bugDescription = temp;
		}


		GUILayout.Label("How to reproduce:", BugLabelStyle);

		temp = GUILayout.TextArea(reproBody, GUILayout.MinHeight(120f));

		if(temp != reproBody)
		{
			reproBody = temp;
		}

		GUILayout.BeginHorizontal();
		
		// While a request is pending, both buttons are hidden, so a second submit cannot start.
		if(!sending)
		{
			if(GUILayout.Button("Submit Bug"))
			{
				// The checks run in order and only the first failing message is kept. A field left
				// at its default text counts as unfilled.
				if(string.IsNullOrEmpty(bugTitle))
				{
					errorText = "You should probably name your bug. Something cool";
				}
				else if(bugDescription == DefaultDescriptionBody)
				{
					errorText = "Please describe the bug you see";
				}
				else if(reproBody == DefaultReproBody)
				{
					errorText = "Please fill out the reproduction section of the form.";
				}
				else
				{
					errorText = string.Empty;
				}

				// An empty message means every check passed.
				if(string.IsNullOrEmpty(errorText))
				{
					sending = true;
					
					WWWForm mbugForm = new WWWForm();
					mbugForm.AddField("uid", GlobalData.UserId);
					mbugForm.AddField("gameMode", (int)GridManager.Singleton.GameModeType);
					mbugForm.AddField("levelName", Application.loadedLevelName);
					mbugForm.AddField("blockName", GridManager.Singleton.CurrentBlock.name);
					mbugForm.AddField("bugTitle", bugTitle);
					mbugForm.AddField("bugDesc", bugDescription);
					mbugForm.AddField("bugRepro", reproBody);
					
					mBugSubmit = new WWW("http://www.games.example/GameLogin/bugReport.php", mbugForm);
				}
			}
	
			if(GUILayout.Button("Cancel"))
			{
				mShowBugWindow = false;
				Time.timeScale = startingTimeScale;
			}
		}
		else
		{
			GUILayout.Label("Sending data ...");

			if(mBugSubmit == null || mBugSubmit.isDone)
			{
				if(mBugSubmit.error != null)
				{
					Debug.Log("Error - "+ mBugSubmit.error);
				}

				Debug.Log("FormText - " + mBugSubmit.text);
				
				if(mBugSubmit != null)
					mBugSubmit.Dispose();
				
				sending = false;
				mShowBugWindow = false;
				Time.timeScale = startingTimeScale;
			}
		}
		
		GUILayout.EndHorizontal();
		
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label(errorText, BugLabelStyle);
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
}
