/// <summary>
/// Uses the stored "SecondsHorsZone" int as progress and shows it as one done-or-not step.
/// </summary>
public class QuestSurviveOutside : Quest
{
    public override void SetKeysToUse()
    {
        // Only the second key is read here; the first is registered too.
        keysToUse.Add("StartTimeHorsZone");
        keysToUse.Add("SecondsHorsZone");
    }

    public override int GetRealCurrentState()
    {
        int seconds = ((int)QuestManager.instance.GetData("SecondsHorsZone"));
        return seconds;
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
