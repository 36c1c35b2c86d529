/*
 * Makes a clicked object act as a menu button. Hovering swaps its material and the materials of
 * its linked renderers. Releasing the mouse over an active button plays sounds and an effect,
 * shows a release material, then sends CallbackName as a message to GameMenuManager.
 */
using UnityEngine;
public class MenuButtonCallback : MonoBehaviour
{
	public string CallbackName = null;

	public Renderer[] LinkedRenderers = null;
	public Material DefaultMaterial = null;
	public Material OnMouseOverMaterial = null;
	public Material OnReleaseMaterial = null;
	public string EffectName = null;
	public Vector3 EffectOffset = Vector3.zero;
	public float EffectDuration = 0;
	public string CueName = null;

	public bool RequiresLogin = false;

	public Material OffTexture = null;

	bool mMouseOver;
	
	/// <summary>
	/// A null or empty array does nothing and null entries are skipped.
	/// </summary>
	void SetLinkedRendererMaterials( Material newMat )
	{
		if ( LinkedRenderers == null || LinkedRenderers.Length == 0 )
			return;

		foreach( Renderer r in LinkedRenderers )
		{
			if ( r == null )
				continue;
			r.sharedMaterial = newMat;
		}
	}
	public void ResetButton()
	{
		// Without a DefaultMaterial, the button keeps whatever material it has, including a hover
		// or release one.
		if ( DefaultMaterial != null )
		{
			gameObject.renderer.sharedMaterial = DefaultMaterial;
			SetLinkedRendererMaterials( DefaultMaterial );
		}
	}
	public void OnMouseDown()
	{
		return;
	}
	public void OnMouseOver()
	{
		mMouseOver = true;
		if ( OnMouseOverMaterial != null )
		{
			gameObject.renderer.sharedMaterial = OnMouseOverMaterial;
			SetLinkedRendererMaterials( OnMouseOverMaterial );
		}
	}
	public void OnMouseExit()
	{
		mMouseOver = false;
		if ( DefaultMaterial != null )
		{
			gameObject.renderer.sharedMaterial = DefaultMaterial;
			SetLinkedRendererMaterials( DefaultMaterial );
		}
	}
	public void OnMouseUp()
	{
		// mMouseOver is set by OnMouseOver and cleared by OnMouseExit, so a press dragged off the
		// button fires nothing.
		if ( mMouseOver == false || gameObject.active == false )
			return;
		
		// Play sound
		if (PlayerStatus.Singleton.CursorValidSelect != null && CameraDolly.Singleton.AudioSource != null)
			CameraDolly.Singleton.AudioSource.PlayOneShot( PlayerStatus.Singleton.CursorValidSelect);
		
		if ( !string.IsNullOrEmpty( CueName ) )
		{
			AudioSourceCueManager.Singleton.GetCue( CueName, CameraDolly.Singleton.AudioSource.gameObject );
		}
		
		// Setup particle effect
		if ( !string.IsNullOrEmpty( EffectName ) )
		{
			ParticleEffectManager.Singleton.GetEffect( EffectName, gameObject.transform.position + EffectOffset, EffectDuration );
		}
		
		// Change material to a temporary "On" version
		if ( OnReleaseMaterial != null )
		{
			// The release material stays until OnMouseExit or ResetButton restores the default.
			gameObject.renderer.sharedMaterial = OnReleaseMaterial;
			SetLinkedRendererMaterials( OnReleaseMaterial );
		}
		
		// Fire off button press
		GameMenuManager.Singleton.SendMessage( CallbackName );
	}
}
