/// <summary>
/// Reports the persistent "DayPlayed" counter directly as this quest's progress.
/// </summary>
public class QuestPlayXConsecutiveDays : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("DayPlayed");
	}

	public override int GetRealCurrentState()
	{
        return QuestManager.instance.GetPersistantCounter("DayPlayed");
	}
}
