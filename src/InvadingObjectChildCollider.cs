/*
 * Forwards trigger entries on this child collider to the assigned InvadingObject, if one is set.
 */
using UnityEngine;

[AddComponentMenu("Block Objects/Invading Object Child Collider")]
public class InvadingObjectChildCollider : MonoBehaviour 
{
	public InvadingObject Invader;
	
	void OnTriggerEnter(Collider collider)
	{
		if(Invader != null)
		{
			Invader.OnTriggerEnter(collider);
		}
	}
}
