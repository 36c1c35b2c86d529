/*
 * Marks a camera destination pose by its transform and sets how long the move there takes, drawn
 * in the editor as a translucent yellow wire cube.
 */
using UnityEngine;

[AddComponentMenu("Transition/Camera Transition Object")]
public class CameraTransitionObject : MonoBehaviour 
{
	
	public bool	EaseIn;
	public bool	EaseOut;
	public float CameraMoveToTime = 5.0f;
	
	void OnDrawGizmos()
	{
		Gizmos.matrix = Matrix4x4.TRS(gameObject.transform.position, transform.rotation, transform.lossyScale);
			
		Gizmos.color = new Color(1, 1, 0, 0.5f);
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(1, 1, 1));
	}
	
}
