/*
 * Swaps this renderer between two materials for Duration seconds after StartWaterFlickerOFDOOM,
 * then restores OriginalMaterial. The component is enabled only while flickering, so Update runs
 * just during the effect.
 */
using UnityEngine;

public class LightningWaterThing : MonoBehaviour
{
    public Material OriginalMaterial;
    public Material SwapMaterial;
    public float FlickerRate = 0.3333f;
    public float Duration;

    private float mCurrentFlicker;
    private float mDuration;
    /// <summary>
    /// 0 means OriginalMaterial is showing, and 1 means SwapMaterial.
    /// </summary>
    private int mCurrentMaterial;

    public void ResetObject()
    {
        mDuration = Duration;
        mCurrentMaterial = 0;
        renderer.sharedMaterial = OriginalMaterial;
        this.enabled = false;
    }

    public void StartWaterFlickerOFDOOM()
    {
        mCurrentFlicker = FlickerRate;
        this.renderer.sharedMaterial = SwapMaterial;
        mCurrentMaterial = 1;
        this.enabled = true;
        mDuration = Duration;
    }

    void Update()
    {
        // With Duration 1 and FlickerRate 0.3333, the swap shows first, the original from about
        // 0.33s, the swap from about 0.67s, and the original again at 1s.
        mDuration -= Time.deltaTime;
        if (mDuration <= 0.0f)
        {
            this.enabled = false;
            renderer.sharedMaterial = OriginalMaterial;
            mCurrentMaterial = 0;
            return;
        }
        mCurrentFlicker -= Time.deltaTime;
        if (mCurrentFlicker > 0.0f)
        {
            return;
        }
        mCurrentFlicker = FlickerRate;
        if (mCurrentMaterial == 0)
        {
            mCurrentMaterial = 1;
            renderer.sharedMaterial = SwapMaterial;
        }
        else
        {
            mCurrentMaterial = 0;
            renderer.sharedMaterial = OriginalMaterial;
        }
    }
}
