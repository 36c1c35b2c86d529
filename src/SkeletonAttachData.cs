/*
 * Stores a bone name and an offset for attaching effects to a skeleton; GetFinalLocalPosition sets
 * OffsetData as the object's local position and returns it.
 */
#define USER_DEBUG
using UnityEngine;

public class SkeletonAttachData : MonoBehaviour
{
	public Vector3	OffsetData;
	public string	OffsetBoneName;

    public Vector3 GetFinalLocalPosition(GameObject o)
	{
		Vector3 position = OffsetData;
		o.transform.localPosition = position;
		return position;
	}
}
