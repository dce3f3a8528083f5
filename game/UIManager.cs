/*
 * Rebuilds the menu's avatar preview from GameManager's current avatar id. An empty id falls back
 * to id_RANDCOLOR, and a missing prefab leaves the preview empty.
 */
using UnityEngine;

/// <summary>
/// The UI root and the menu's preview of the current avatar.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject Canvas;
    public Transform avatarPreview;

    void Awake()
    {
        instance = this;
    }

    public void DisplayCurrentAvatar()
    {
        for (int i = 0; i < avatarPreview.childCount; i++)
        {
            // Unity destroys objects at the end of the frame, so childCount stays fixed during
            // this loop and every old child goes.
            Destroy(avatarPreview.GetChild(i).gameObject);
        }
        string id = GameManager.instance.avatarIdText;
        GameObject prefab = AvatarController.instance.GetInventoryPrefab(id == string.Empty ? "id_RANDCOLOR" : id);
        if (prefab != null)
        {
            Instantiate(prefab, avatarPreview);
        }
    }
}
