/// <summary>
/// Uses the stored "corner_taken" int as progress, displayed as a single step that reads 1 once
/// valid.
/// </summary>
public class QuestTakeXCorners : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("corner_taken");
	}

	public override int GetRealCurrentState()
	{
        return (int)QuestManager.instance.GetData("corner_taken");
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
