/// <summary>
/// Completes when the stored "EarnedCoins" int equals the objective exactly, shown as one step.
/// </summary>
public class QuestWin1Coin : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("EarnedCoins");
	}

	public override int GetRealCurrentState()
	{
        return (int)QuestManager.instance.GetData("EarnedCoins");
	}

    public override bool IsValid()
    {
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
        // Cleared on activation so a value stored beforehand is not counted.
        QuestManager.instance.DeleteData("EarnedCoins");
    }
}
