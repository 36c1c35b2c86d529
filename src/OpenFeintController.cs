using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controller class holding the OpenFeint achievement mappings
/// </summary>
public class OpenFeintController : MonoBehaviour
{
	#region variables
	
	/// <summary>
	/// The OpenFeint Dictionary
	/// </summary>
	public OpenFeintAchievementData[]	AchievementDictionary;
	
	#endregion
}
