/*
 * Destroys its game object on Awake unless the global performance level equals EnableLevel, so the
 * object exists at one level only.
 */
#define USER_DEBUG
using UnityEngine;

[AddComponentMenu("Misc/Performance Enable")]
public class PerformanceEnable : MonoBehaviour
{
	public PerformanceLevel	EnableLevel;

	public bool NeedRemove()
	{
		if(GlobalData.GamePerformanceLevel != EnableLevel)
		{
			return true;
		}
		return false;
	}

	void Awake()
	{
		if(NeedRemove() == true)
		{
			Destroy(gameObject);
		}
	}
}
