/// <summary>
/// Reports the persistent "nbXtralife" counter directly as this quest's progress.
/// </summary>
public class QuestXtralife : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("nbXtralife");
	}

	public override int GetRealCurrentState()
	{
        return QuestManager.instance.GetPersistantCounter("nbXtralife");
	}
}
