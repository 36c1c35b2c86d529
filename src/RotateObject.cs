using UnityEngine;

[AddComponentMenu("Mesh Tools/Rotate Mesh")]
public class RotateObject : MonoBehaviour
{	
	public float RotationSpeed;
	public Vector3 RotationAxis;
	
	void Update(){
		// Degrees per second about RotationAxis, independent of frame rate; this form of
		// RotateAround takes radians.
		transform.RotateAround(RotationAxis, RotationSpeed * Mathf.Deg2Rad * Time.deltaTime);
	}
}
