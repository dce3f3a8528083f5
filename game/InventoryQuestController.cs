/*
 * Rebuilds the inventory list from AvatarController's avatars each time Reload runs, marking the
 * saved avatar as selected and locking avatars whose quest is not yet valid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory: one item for each avatar, the current one selected, those whose quest is not done
/// locked.
/// </summary>
public class InventoryQuestController : MonoBehaviour
{
    public static InventoryQuestController instance;

    public Transform content;
    public InventoryQuestItemController itemPrefab;
    public InventoryQuestInfos questInfos;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Reload();
    }

    public void Reload()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        string current = GameManager.instance.avatarIdText;
        // With no saved avatar, the random-colour avatar that GameScene adds first is shown as
        // selected.
        if (current == string.Empty) current = "id_RANDCOLOR";
        foreach (AvatarController.AvatarData avatar in AvatarController.instance.avatars)
        {
            InventoryQuestItemController item = Instantiate(itemPrefab, content);
            item.AvatarID = avatar.id;
            item.Selected = avatar.id == current;
            GameObject quest = QuestManager.instance.GetQuestFromAvatarId(avatar.id);
            // Avatars with no quest, such as the random-colour one, are never locked.
            item.IsLocked = quest != null && !quest.GetComponent<Quest>().IsValid();
        }
    }

    public void ShowQuestInfos(string avatarID)
    {
        // The quest popup opens under the UIManager's canvas.
        questInfos.ShowQuestPopup(UIManager.instance.Canvas.transform, avatarID);
    }
}
