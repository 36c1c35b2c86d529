/*
 * Fills a results panel of optional TextMesh objects from two BlockStats values: the running total
 * supplies only the total score, and the last block supplies everything else. SetupScoreData
 * activates each assigned label and value object and writes its text. The friend name and score
 * are always hidden, and the victory bonus pair appears only when the block's ScoreBonus is
 * positive. Time and survivor multipliers show as letter grades rather than numbers.
 */
using UnityEngine;

[AddComponentMenu("GameObjects/Block Score Text")]
public class BlockScoreText : MonoBehaviour
{
	public GameObject TotalScoreLabelObject = null;
	public GameObject TotalScoreObject = null;
	public GameObject BlockScoreLabelObject = null;
	public GameObject BlockScoreObject = null;
	public GameObject FriendNameObject = null;
	public GameObject FriendScoreObject = null;
	public GameObject ZombieKilledLabelObject = null;
	public GameObject ZombieKilledObject = null;
	public GameObject TimeBonusLabelObject = null;
	public GameObject TimeBonusScoreObject = null;
	public GameObject SurvivorBonusLabelObject = null;
	public GameObject SurvivorBonusScoreObject = null;
	public GameObject VictoryBonusLabelObject = null;
	public GameObject VictoryBonusScoreObject = null;
	public GameObject RoundNumberLabelObject = null;
	public GameObject RoundNumberScoreObject = null;

	/// <summary>
	/// Both arguments are dereferenced without checks, so neither may be null; any display object
	/// left unassigned is simply skipped.
	/// </summary>
	public void SetupScoreData( BlockStats lastBlock, BlockStats totalStats )
	{
		// Setup Total score
		if ( TotalScoreLabelObject != null )
			TotalScoreLabelObject.SetActiveRecursively(true);
		if ( TotalScoreObject != null )
		{
			TotalScoreObject.SetActiveRecursively(true);
			TextMesh t = TotalScoreObject.GetComponent<TextMesh>();
			// A value object with no TextMesh is still activated but keeps its old text; every
			// value below follows this pattern.
			if ( t )
				t.text = totalStats.Score.ToString();
		}
		
		// Setup block score
		if ( BlockScoreLabelObject != null )
			BlockScoreLabelObject.SetActiveRecursively(true);
		if ( BlockScoreObject != null )
		{
			BlockScoreObject.SetActiveRecursively(true);
			TextMesh t = BlockScoreObject.GetComponent<TextMesh>();
			if ( t )
				t.text = lastBlock.Score.ToString();
		}
		
		// Setup friend name/score - hide by default
		if ( FriendNameObject != null )
			FriendNameObject.SetActiveRecursively(false);
		// Both friend objects are turned off on every call, which undoes any earlier activation.
		if ( FriendScoreObject != null )
			FriendScoreObject.SetActiveRecursively(false);
		
		// Setup zombies killed
		if ( ZombieKilledLabelObject != null )
			ZombieKilledLabelObject.SetActiveRecursively(true);
		if ( ZombieKilledObject != null )
		{
			ZombieKilledObject.SetActiveRecursively(true);
			TextMesh t = ZombieKilledObject.GetComponent<TextMesh>();
			if ( t )
				t.text = lastBlock.ZombiesKilled.ToString();
		}
		
		// Setup time bonus
		if ( TimeBonusLabelObject != null )
			TimeBonusLabelObject.SetActiveRecursively(true);
		if ( TimeBonusScoreObject != null )
		{
			TimeBonusScoreObject.SetActiveRecursively(true);
			TextMesh t = TimeBonusScoreObject.GetComponent<TextMesh>();
			if ( t )
			{
				// The multiplier falls into bands 0.5 wide around 1, 1.5 and 2: below 0.75 is D,
				// 0.75 up to 1.25 is C, then B, then A, and 2.25 or more is A+. For example, 1.3
				// gives B and exactly 0.75 gives C.
				if ( lastBlock.TimeBonusMultiplier < 0.75f )
					t.text = "D";
				else if ( lastBlock.TimeBonusMultiplier < 1.25f )
					t.text = "C";
				else if ( lastBlock.TimeBonusMultiplier < 1.75f )
					t.text = "B";
				else if ( lastBlock.TimeBonusMultiplier < 2.25f )
					t.text = "A";
				else
					t.text = "A+";
			}
		}
		
		// The survivor section uses the same bands as the time grade, applied to the survivor
		// multiplier.
		if ( SurvivorBonusLabelObject != null )
			SurvivorBonusLabelObject.SetActiveRecursively(true);
		if ( SurvivorBonusScoreObject != null )
		{
			SurvivorBonusScoreObject.SetActiveRecursively(true);
			TextMesh t = SurvivorBonusScoreObject.GetComponent<TextMesh>();
			if ( t )
			{
				if ( lastBlock.SurvivorBonusMultiplier < 0.75f )
					t.text = "D";
				else if ( lastBlock.SurvivorBonusMultiplier < 1.25f )
					t.text = "C";
				else if ( lastBlock.SurvivorBonusMultiplier < 1.75f )
					t.text = "B";
				else if ( lastBlock.SurvivorBonusMultiplier < 2.25f )
					t.text = "A";
				else
					t.text = "A+";
			}
		}
		
		// Setup victory bonus
		if ( lastBlock.ScoreBonus > 0 )
		{
			// Enable flawless bonus?
			if ( VictoryBonusLabelObject != null )
				VictoryBonusLabelObject.SetActiveRecursively(true);
			if ( VictoryBonusScoreObject != null )
			{
				VictoryBonusScoreObject.SetActiveRecursively(true);
				TextMesh t = VictoryBonusScoreObject.GetComponent<TextMesh>();
				if ( t )
					t.text = lastBlock.ScoreBonus.ToString();
			}
		}
		else
		{
			// Hide flawless bonus
			if ( VictoryBonusLabelObject != null )
				VictoryBonusLabelObject.SetActiveRecursively(false);
			// A zero or negative bonus hides both objects, so a bonus shown for an earlier block
			// does not stay visible.
			if ( VictoryBonusScoreObject != null )
				VictoryBonusScoreObject.SetActiveRecursively(false);
		}
		
		// Setup block/round number
		if ( RoundNumberLabelObject != null )
			RoundNumberLabelObject.SetActiveRecursively(true);
		if ( RoundNumberScoreObject != null )
		{
			RoundNumberScoreObject.SetActiveRecursively(true);
			// BlockNumber is shown plus one, so a BlockNumber of 0 reads as round 1.
			TextMesh t = RoundNumberScoreObject.GetComponent<TextMesh>();
			if ( t )
				t.text = (lastBlock.BlockNumber + 1).ToString();
		}
	}
}
