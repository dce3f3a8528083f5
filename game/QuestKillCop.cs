/// <summary>
/// Reports the persistent "copKill" counter as this quest's progress.
/// </summary>
public class QuestKillCop : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("copKill");
	}

	public override int GetRealCurrentState()
	{
        int kills = QuestManager.instance.GetPersistantCounter("copKill");
		return kills;
	}
}
