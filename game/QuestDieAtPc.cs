/*
 * Tracks the end-of-game score stored under "GameEndScore", converted to a floored percent, and
 * shows progress as a single done-or-not step.
 */
using UnityEngine;

public class QuestDieAtPc : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("GameEndScore");
	}

	public override int GetRealCurrentState()
	{
        int scoreInt = (int)QuestManager.instance.GetData("GameEndScore");
		int scoreInPercent = Mathf.FloorToInt(GameManager.ScoreIntToPercent(scoreInt));
		return scoreInPercent;
	}

    public override bool IsValid()
    {
        // Only an exact match passes: a floored percent of 42 meets an objective of 42 but not 41.
        return GetCurrentState() == GetObjective();
    }

    public override int GetObjectiveForDisplay()
	{
		return 1;
	}

	public override int GetCurrentStateForDisplay()
	{
		return IsValid() ? 1 : 0;
	}

    public override void OnQuestActivate()
    {
        QuestManager.instance.DeleteData("GameEndScore");
    }
}
