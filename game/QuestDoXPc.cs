/*
 * Measures the persistent "score" counter as a percent through GameManager.ScoreIntToPercent.
 */
using UnityEngine;

public class QuestDoXPc : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("score");
	}

	public override int GetRealCurrentState()
	{
        int scoreInt = QuestManager.instance.GetPersistantCounter("score");
		// Floored for the integer state, e.g. 37.9 becomes 37.
		int scoreInPercent = Mathf.FloorToInt(GameManager.ScoreIntToPercent(scoreInt));
		return scoreInPercent;
	}

    /// <summary>
    /// Unfloored percent, used so the progress text and ratio keep the fraction the integer state
    /// drops.
    /// </summary>
    float GetCurrentStateFloat()
	{
        int scoreInt = QuestManager.instance.GetPersistantCounter("score");
		return GameManager.ScoreIntToPercent(scoreInt);
	}

    public override string GetProgressionTXT()
	{
        return GetCurrentStateFloat() + "/" + GetObjectiveForDisplay();
	}

    public override float GetProgressionPercent()
	{
        return GetCurrentStateFloat() / GetObjectiveForDisplay();
	}
}
