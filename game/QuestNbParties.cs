/// <summary>
/// Reports the persistent "nbParties" counter directly as this quest's progress.
/// </summary>
public class QuestNbParties : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("nbParties");
	}

	public override int GetRealCurrentState()
	{
        return QuestManager.instance.GetPersistantCounter("nbParties");
	}
}
