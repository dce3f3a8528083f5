/// <summary>
/// Uses the stored "NbTurnTail" int as progress, while the display reduces it to one step that
/// reads 1 when valid.
/// </summary>
public class QuestMakeXTurn : Quest
{
    public override void SetKeysToUse()
	{
		keysToUse.Add("NbTurnTail");
	}

	public override int GetRealCurrentState()
	{
        int nbTurn = (int)QuestManager.instance.GetData("NbTurnTail");
		return nbTurn;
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
