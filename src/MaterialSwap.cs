/*
 * Sets the attached renderer's shared material to either a start material or a swap material on
 * demand.
 */
using UnityEngine;

[AddComponentMenu("Mesh Tools/Material Swap")]
public class MaterialSwap : MonoBehaviour
{
	public Material StartMateral;
	public Material SwapMaterial;
	
	/// <summary>
	/// Has the same effect as MaterialReset.
	/// </summary>
	public void ResetControl()
	{
		this.renderer.sharedMaterial = StartMateral;		
	}
	
	public void DoMaterialSwap()
	{
		this.renderer.sharedMaterial = SwapMaterial;			
	}
	
    public void MaterialReset()
	{
		this.renderer.sharedMaterial = StartMateral;			
	}
}
