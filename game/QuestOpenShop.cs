/// <summary>
/// Completes when the stored "ShopOpen" flag is nonzero, shown as one step.
/// </summary>
public class QuestOpenShop : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("ShopOpen");
	}

	public override int GetRealCurrentState()
	{
        int shopOpen = ((int)QuestManager.instance.GetData("ShopOpen"));

		// Any nonzero value, such as 3, collapses to 1, so it can equal an objective of 1.
		return shopOpen != 0 ? 1 : 0;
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
        // Clears the flag on activation so only later writes count.
        QuestManager.instance.DeleteData("ShopOpen");
    }
}
