/// <summary>
/// Reports the persistent "kills" counter directly as this quest's progress.
/// </summary>
public class QuestKillXPlayer : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("kills");
	}

	public override int GetRealCurrentState()
	{
        int kills = QuestManager.instance.GetPersistantCounter("kills");
		return kills;
	}
}
