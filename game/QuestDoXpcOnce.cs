/*
 * Checks one stored score, "scoreForPegasus", as a floored percent and shows it as a single step
 * met once it reaches the objective.
 */
using UnityEngine;

public class QuestDoXpcOnce : Quest
{
	public override void SetKeysToUse()
	{
		keysToUse.Add("scoreForPegasus");
	}

	public override int GetRealCurrentState()
	{
        int scoreInt = (int)QuestManager.instance.GetData("scoreForPegasus");
		int scoreInPercent = Mathf.FloorToInt(GameManager.ScoreIntToPercent(scoreInt));
		return scoreInPercent;
	}

    public override bool IsValid()
	{
		// Reaching or exceeding the objective counts, unlike the exact-match checks in other
		// quests here.
		return GetCurrentState() >= GetObjective();
	}

	public override int GetObjectiveForDisplay()
	{
		return 1;
	}

	public override int GetCurrentStateForDisplay()
	{
		return IsValid() ? 1 : 0;
	}
}
