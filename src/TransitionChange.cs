/*
 * When OnDeath runs with ChangeOnDeath set, swaps one camera transition group for another in the
 * grid manager's BlockTransitions array; ResetTransitions swaps it back.
 */
using UnityEngine;

[AddComponentMenu("Block Objects/Transition Change")]
public class TransitionChange : MonoBehaviour
{
    public CameraTransitionGroup OriginalGroup;
    public CameraTransitionGroup SwapGroup;
    public bool ChangeOnDeath;

    public void OnDeath()
    {
        if (ChangeOnDeath)
        {
            // Only the first slot holding OriginalGroup is replaced; ResetTransitions likewise
            // restores only the first SwapGroup slot, whether or not OnDeath ran.
            for (int i = 0; i < GridManager.Singleton.BlockTransitions.Length; i++)
            {
                if (GridManager.Singleton.BlockTransitions[i] == OriginalGroup)
                {
                    GridManager.Singleton.BlockTransitions[i] = SwapGroup;
                    break;
                }
            }
        }
    }

    public void ResetTransitions()
    {
        for (int i = 0; i < GridManager.Singleton.BlockTransitions.Length; i++)
        {
            if (GridManager.Singleton.BlockTransitions[i] == SwapGroup)
            {
                GridManager.Singleton.BlockTransitions[i] = OriginalGroup;
                break;
            }
        }
    }
}
