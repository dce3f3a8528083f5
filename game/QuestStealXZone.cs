/*
 * Converts the persistent "stealedZones" counter into a percent through
 * GameManager.ScoreIntToPercent.
 */
using UnityEngine;

public class QuestStealXZone : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("stealedZones");
	}

	public override int GetRealCurrentState()
	{
        int zones = QuestManager.instance.GetPersistantCounter("stealedZones");
		// Floored for the integer state, e.g. 12.6 gives 12.
		int zonesPercent = Mathf.FloorToInt(GameManager.ScoreIntToPercent(zones));
		return zonesPercent;
	}

    /// <summary>
    /// Unfloored value feeds the progress text and ratio, so partial percents show there.
    /// </summary>
    float GetCurrentStateFloat()
    {
        int zones = QuestManager.instance.GetPersistantCounter("stealedZones");
        return GameManager.ScoreIntToPercent(zones);
    }

    public override string GetProgressionTXT()
	{
        return GetCurrentStateFloat() + "/" + GetObjectiveForDisplay();
	}

    public override float GetProgressionPercent()
	{
        return GetCurrentStateFloat() / GetObjectiveForDisplay();
	}
}
