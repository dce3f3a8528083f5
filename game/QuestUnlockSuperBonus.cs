/// <summary>
/// Reports the persistent "SuperBonusUnlocked" counter directly as this quest's progress.
/// </summary>
public class QuestUnlockSuperBonus : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("SuperBonusUnlocked");
	}

	public override int GetRealCurrentState()
	{
        return QuestManager.instance.GetPersistantCounter("SuperBonusUnlocked");
	}
}
