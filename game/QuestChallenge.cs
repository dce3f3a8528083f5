/// <summary>
/// Reports quest progress as the persistent "challenges_unlocked" counter, the only key it
/// registers.
/// </summary>
public class QuestChallenge : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("challenges_unlocked");
	}

	public override int GetRealCurrentState()
	{
        return QuestManager.instance.GetPersistantCounter("challenges_unlocked");
	}
}
