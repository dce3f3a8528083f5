/*
 * Passes a game only when the stored "scoreForPacifist" percent reaches the objective and
 * "killsForPacifist" is zero or less.
 */
using UnityEngine;

public class QuestPacifist : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("killsForPacifist");
		keysToUse.Add("scoreForPacifist");
	}

	public override int GetRealCurrentState()
	{
        int scoreInt = (int)QuestManager.instance.GetData("scoreForPacifist");
		int scoreInPercent = Mathf.FloorToInt(GameManager.ScoreIntToPercent(scoreInt));
		return scoreInPercent;
	}

    public override bool IsValid()
	{
        // Both keys are read on each check; one kill fails it whatever the score.
        return GetCurrentState() >= GetObjective() && (int)QuestManager.instance.GetData("killsForPacifist") <= 0;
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
