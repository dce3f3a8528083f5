/// <summary>
/// Reads the stored "KingSlayer" int as progress against a fixed objective of 1, displaying
/// completion as 1 or 0.
/// </summary>
public class QuestKingslayer : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("KingSlayer");
	}

	public override int GetRealCurrentState()
	{
        return (int)QuestManager.instance.GetData("KingSlayer");
	}

    public override int GetObjective()
	{
		return 1;
	}

	public override int GetCurrentStateForDisplay()
	{
		return IsValid() ? 1 : 0;
	}
}
