/*
 * Counts matching-avatar results in the persistent "copKilled" counter and reports that counter as
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestDieWithAvatarXTime : Quest
{
    public List<string> avatars = new List<string>();

    public override void SetKeysToUse()
    {
        keysToUse.Add("AvatarUsed");
    }

    public override int GetRealCurrentState()
    {
        object obj = QuestManager.instance.GetData("AvatarUsed");
        // Every call that finds a listed avatar name adds one before the counter is read back.
        if (obj is string && avatars.Contains(obj as string))
        {
            QuestManager.instance.IncrementPersistantCounter("copKilled", 1);
        }

        return QuestManager.instance.GetPersistantCounter("copKilled");
    }
}
