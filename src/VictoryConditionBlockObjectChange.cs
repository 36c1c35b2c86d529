/*
 * Sets the current grid's victory condition to SwapCondition on OnDeath, and back to
 * OriginalCondition on ResetChange.
 */
using UnityEngine;

public class VictoryConditionBlockObjectChange : MonoBehaviour
{
    public VictoryConditionEnum OriginalCondition;
	public VictoryConditionEnum SwapCondition;

	void OnDeath()
    {
		GridManager.Singleton.CurrentGrid.VictoryCondition = SwapCondition;
	}

	public void ResetChange()
    {
		GridManager.Singleton.CurrentGrid.VictoryCondition = OriginalCondition;
	}
}
