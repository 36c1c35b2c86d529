/*
 * Sets the attached MeshFilter's mesh to either a start mesh or a swap mesh on demand.
 */
using UnityEngine;

[AddComponentMenu("Mesh Tools/Mesh Swap")]
public class MeshSwap : MonoBehaviour
{
	public Mesh StartMesh;
	public Mesh SwapMesh;
	
	public void ResetControl()
	{
		GetComponent<MeshFilter>().mesh = StartMesh;		
	}
	
	public void DoMesh()
	{
		GetComponent<MeshFilter>().mesh = SwapMesh;			
	}
}
