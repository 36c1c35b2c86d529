using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("GUI/Password Page")]
[ExecuteInEditMode]
public class PasswordPage : MonoBehaviour
{
	public GUISkin mGUISkin = null;
	public GUITexture mLogo = null;
	public GUIStyle ErrorTextStyle = null;
	private bool mLoading = false;
	private bool mLoginActive = false;
	
	// Security page fields
	private string mUsername = string.Empty;
	private string mPassword = string.Empty;
	private string mErrorString = string.Empty;
	
	#region Monobehavior functions
	// Use this for initialization
	void Start()
	{
		// Keeps the game updating without window focus, so the login request still progresses.
		Application.runInBackground = true;
	}
	
	void OnGUI()
	{
		// Don't draw anything while loading
		if ( mLoading )
			return;
		
		// Setup GUI for Early components
		GUI.skin = mGUISkin;
		// The group is 300x120, centred horizontally and 250 px above the bottom. On 1024x768 it
		// starts at x=362, y=518.
		GUI.BeginGroup( new Rect((Screen.width - 300) / 2, Screen.height - 250, 300, 120) );
		
		// Check to see if loging is active
		if ( mLoginActive == false )
		{
			// Draw the login things
			bool doLogin = false;
			// Enter here shows the empty-field error. The Update check below skips the error and
			// only starts a login.
			if ( Event.current.type == EventType.keyDown )
			{
				// Keyboard enter
				if ( Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter )
					doLogin = true;
			}
			
			// Draw the username/password field
			mUsername = GUI.TextField( new Rect(0, 0, 300, 30), mUsername, 25 );
			// Usernames are capped at 25 characters and passwords at 20.
			mPassword = GUI.PasswordField( new Rect(0, 30, 300, 30), mPassword, '*', 20 );
			
			// Draw the login button
			if ( GUI.Button( new Rect(0, 60, 300, 30), "Login" ) )
				doLogin = true;
			
			if (doLogin == true)
			{
				// Check for valid login
				if ( string.IsNullOrEmpty( mUsername ) == true || string.IsNullOrEmpty( mPassword ) == true )
				{
					// Display error on screen
					mErrorString = "Please enter login and password";
				}
				else
				{
					// Start user authentication - deactivate GUI when active
					mLoginActive = true;
				
					// We have login and password - log the user in
					StartCoroutine( DoLogin() );
				}
			}
			
			// Draw any error text
			if ( string.IsNullOrEmpty( mErrorString ) == false )
			{
				GUI.Label( new Rect(0, 90, 300, 30), mErrorString, ErrorTextStyle );
			}
		}
		
		// Finished drawing login fields
		GUI.EndGroup();
	}
	
	/// <summary>
	/// The mLoginActive check keeps a second Enter from starting another request while one is
	/// pending.
	/// </summary>
	void Update()
	{
		// Check to see if we are already attempting login
		if ( mLoginActive == true )
			return;
		
		// Login on enter key
		if ( Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown( KeyCode.KeypadEnter ) )
		{
			// Check for valid login
			if ( string.IsNullOrEmpty( mUsername ) == true || string.IsNullOrEmpty( mPassword ) == true )
				return;
			
			// Start user authentication - deactivate GUI when active
			mLoginActive = true;
		
			// We have login and password - log the user in
			StartCoroutine( DoLogin() );
		}
	}
	#endregion
	
	#region Login helper functions
	/// <summary>
	/// Expects a reply of "errorCode loginLevel userId" separated by single spaces. For example, "0
	/// 2 1234" logs in with feature level 2 and user id 1234.
	/// </summary>
	IEnumerator DoLogin()
	{
		// Login server location
		string loginURL = "https://accounts.example/Login/login.php";
		
		// Submit the login form
		WWWForm loginForm = new WWWForm();
		loginForm.AddField( "username", mUsername );
		loginForm.AddField( "passw", mPassword );
		WWW loginSite = new WWW( loginURL, loginForm );
		
		// Yield until the response has been received
		while( loginSite.isDone == false )
		{
			yield return new WaitForFixedUpdate();
		}
		
		// No information collected by default
		int errorCode = -1;
		int loginLevel = -1;
		int userId = -1;
		
		// On a transport error the fields come back with no message and the typed values kept.
		if ( loginSite.error != null )
		{
			// Reactivate the login fields so the user can try again
			mLoginActive = false;
			yield break;
		}
		
		// No errors, parse the resulting string
		string formText = loginSite.text;
		loginSite.Dispose();
		
		// Log results
		Debug.Log( "Error code from login verification: " + formText );
		// Missing words leave their values at -1, and extra words are logged and ignored. A
		// non-numeric word makes int.Parse throw, which ends the coroutine before mLoginActive is
		// cleared.
		string[] words = formText.Split( ' ' );
		for ( int i = 0; i < words.Length; i++ )
		{
			// Based on the index, convert to error code, subscription
			//  status, and user ID (afaik)
			switch( i )
			{
			case 0:
				errorCode = int.Parse( words[i] );
				break;
			
			case 1:
				loginLevel = int.Parse( words[i] );
				break;
			
			case 2:
				userId = int.Parse( words[i] );
				break;
			
			default:
				Debug.Log( "Too many words" );
				break;
			}
		}
		
		// Set login status to off
		mLoginActive = false;
		// Both fields are cleared after any parsed reply, so every retry needs both retyped.
		mUsername = string.Empty;
		mPassword = string.Empty;
		
		// Do something with the result
		switch( errorCode )
		{
		// Code 0 with loginLevel 0 still means no beta access.
		case 0:
			// Login success
			if ( loginLevel == 0 )
			{
				// Error - attempting to loging into an account that doesn't have the proper sub
				Debug.Log("Account does not have permission for beta");
				mErrorString = "Sorry. Account does not have access to the beta.";
			}
			else
			{
				// Seems like everything went through - we can login the user
				Debug.Log( "Login success" );
				GlobalData.GameFeatureLevel = loginLevel;
				GlobalData.UserId = userId;
				
				Debug.Log( "Feature level - " + GlobalData.GameFeatureLevel );
				
				// Go to next level
				Application.LoadLevel( "LogoSplash" );
				// Set again after LoadLevel, so the form stays hidden until the scene changes.
				mLoginActive = true;
			}
			break;
		
		case 1:
			// Error - problem with account
			Debug.Log( "Account suspended or some shit" );
			mErrorString = "Problem with account - contact support@accounts.example";
			break;
		
		case 2:
			// Error - account not found or login and password don't match
			Debug.Log( "Account doesn't exist or login/password didn't match" );
			mErrorString = "Account not found or login/password do not match.";
			break;
		
		case 7:
		case 8:
			Debug.Log( "Account does not have permission for beta" );
			mErrorString = "Sorry. Account does not have access to the beta.";
			break;
		
		// Unknown codes show the same beta-access message as 7 and 8.
		default:
			Debug.Log( "Something done broke itself good - " + errorCode );
			mErrorString = "Sorry. Account does not have access to the beta.";
			break;
		}
	}
	#endregion
}
