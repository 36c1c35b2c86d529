/*
 * Lists the camera transition groups allowed for a block; an empty list allows any, and matching
 * is by object name rather than by reference.
 */
#define USER_DEBUG
using UnityEngine;

public class SurvivalBlockRestrictions : MonoBehaviour
{
	public bool HasInvader = false;
	public CameraTransitionGroup[]	ValidCameraLocations;

	public bool CheckCameraLocation(CameraTransitionGroup cam)
	{
		if(ValidCameraLocations.Length == 0){return true;}

		foreach(CameraTransitionGroup c in ValidCameraLocations)
		{
			if(c.name == cam.name){return true;}
		}
		return false;
	}
}
