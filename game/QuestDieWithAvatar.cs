/*
 * Passes when the avatar name stored under "AvatarUsed" is in the configured avatars list; the
 * state is 1 on a match and 0 otherwise, against a fixed objective of 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class QuestDieWithAvatar : Quest
{
    public List<string> avatars = new List<string>();

	public override void SetKeysToUse()
	{
		keysToUse.Add("AvatarUsed");
	}

	public override int GetRealCurrentState()
	{
        int result = 0;
        object obj = QuestManager.instance.GetData("AvatarUsed");
        // A missing or non-string value gives 0.
        if(obj is string && avatars.Contains(obj as string))
        {
            result = 1;
        }
        return result;
	}

    public override int GetObjective()
	{
        return 1;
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
