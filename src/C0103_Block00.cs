using UnityEngine;

public class C0103_Block00 : BlockScript
{
	public float ShuffleDelay = 0.5f;
	/// <summary>
	/// The first countdown uses 0.5 s; ShuffleDelay is used only after ResetBlock.
	/// </summary>
	float mRemainTime = 0.5f;
    
    public void ResetBlock()
    {
    	mRemainTime = ShuffleDelay;
    	enabled = true;
    }
    
    /// <summary>
    /// Counts down only while its block is in play, when the BalanceColumnsScript has its grid.
    /// </summary>
    void Update()
    {
    	if(!mBlockActive)
    		return;
    	mRemainTime -= Time.deltaTime;
    	if(mRemainTime <= 0.0f)
    	{
    		// Disabled first so BoardDropComplete is called only once.
    		enabled = false;
    		// A BalanceColumnsScript on the same object is required.
    		BalanceColumnsScript bcs = GetComponent<BalanceColumnsScript>();
    		bcs.BoardDropComplete();
    	}
    }
}
