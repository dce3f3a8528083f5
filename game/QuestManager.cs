using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quests and what they read: the round's data in memory and the persistent counters in the
/// player's settings. A round's int values are added to the counters of the same keys when it ends.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;

    public List<GameObject> quests = new List<GameObject>();

    Dictionary<string, object> roundData = new Dictionary<string, object>();

    void Awake()
    {
        instance = this;
    }

    public void StartRound()
    {
        roundData.Clear();
        foreach (GameObject quest in quests)
        {
            quest.GetComponent<Quest>().Activate();
        }
    }

    public void EndRound()
    {
        foreach (KeyValuePair<string, object> data in roundData)
        {
            if (data.Value is int)
            {
                IncrementPersistantCounter(data.Key, (int)data.Value);
            }
        }
    }

    // A missing key gives a boxed 0, so callers can cast to int.
    public object GetData(string key)
    {
        object value;
        return roundData.TryGetValue(key, out value) ? value : 0;
    }

    public void DeleteData(string key)
    {
        roundData.Remove(key);
    }

    public void IncrementTemporaryData(string key, int value)
    {
        roundData[key] = (int)GetData(key) + value;
    }

    public int GetPersistantCounter(string key)
    {
        return PlayerPrefs.GetInt("Quest_" + key);
    }

    public void SetPersistantCounter(string key, int value)
    {
        PlayerPrefs.SetInt("Quest_" + key, value);
    }

    public void IncrementPersistantCounter(string key, int value)
    {
        SetPersistantCounter(key, GetPersistantCounter(key) + value);
    }

    public GameObject GetQuestFromAvatarId(string avatarId)
    {
        return quests.Find(q => q.GetComponent<Quest>().avatarId == avatarId);
    }
}
