/*
 * Plays a material flipbook once: ResetFlipbook disables the component and shows the first
 * material, StartFlipBook re-enables it, and Update then steps one material per FlipTime until the
 * last, where it disables itself.
 */
using UnityEngine;

public class TextureFlipbook : MonoBehaviour
{
	public Renderer FlipbookRenderer;
	public Material[] FlipbookMaterials;
	public float FlipTime;
	
	private float mCurrTime;
	private int mCurrIndex;
	
	public void Update() {
		mCurrTime -= Time.deltaTime;
		if ( mCurrTime > 0 ) {
			return;
		}
		mCurrIndex++;
		FlipbookRenderer.sharedMaterial = FlipbookMaterials[mCurrIndex];
		if ( mCurrIndex == FlipbookMaterials.Length-1 ) {
			// At the end of the flipbook, turn off
			enabled = false;
		}
		else {
			mCurrTime = FlipTime;
		}
	}
	
	public void ResetFlipbook () {
		enabled = false;
		mCurrIndex = 0;
		FlipbookRenderer.sharedMaterial = FlipbookMaterials[mCurrIndex];
		mCurrTime = FlipTime;
	}
	
	public void StartFlipBook() {
		enabled = true;
	}
	
}
