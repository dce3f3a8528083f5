/*
 * Uses the stored "GameEndCoins" value as progress and shows it as one step.
 */
using UnityEngine;

public class QuestEarnXCoinsAtOnce : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("GameEndCoins");
	}

	public override int GetRealCurrentState()
	{
        // Unboxes the stored object, so it must hold an int.
        return (int)QuestManager.instance.GetData("GameEndCoins");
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
