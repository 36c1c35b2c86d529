/*
 * Cycles a MeshRenderer's shared material through MaterialList, moving one entry forward each time
 * RotateTime seconds pass while Enabled is true, then wrapping back to the first.
 */
using UnityEngine;

public class RotatingMaterial : MonoBehaviour
{
	public Material[] MaterialList;
	public float RotateTime = 1.0f;
	public bool Enabled = true;
	
	private int mCurrentTexture = 0;
	private float mCurrentTime = 1.0f;
	
	// Use this for initialization
	void Start ()
	{
		mCurrentTime = RotateTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( !Enabled ) {
			return;
		}
		
		mCurrentTime -= Time.deltaTime;
		
		if ( mCurrentTime > 0 ) {
			return;
		}
		
		mCurrentTime = RotateTime;
		
		// The index is incremented before use, so the first swap shows entry 1.
		mCurrentTexture++;
		if (mCurrentTexture >= MaterialList.Length) {
			mCurrentTexture = 0;
		}
		
		gameObject.GetComponent<MeshRenderer>().sharedMaterial = MaterialList[mCurrentTexture];
	}
}
