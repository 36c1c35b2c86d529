// Stand-in for the game's sign-in server (PasswordPage's login address), registered through
// EngineHost.RegisterServer by the host (start/Scenes.RegisterAll). It always refuses.
using UnityEngine;

/// <summary>
/// Answers every login with code 7, the refusal of an account without beta access, so the
/// password page keeps its check and shows its refusal.
/// </summary>
public static class SignInServer
{
	public const string Address = "https://accounts.example/Login/login.php";

	/// <summary>
	/// The reply is "errorCode loginLevel userId", as PasswordPage reads it.
	/// </summary>
	public static string Answer(string url, WWWForm form)
	{
		return "7 0 -1";
	}
}
