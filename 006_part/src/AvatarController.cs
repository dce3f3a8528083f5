using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars a player can wear: their tiles on the grid and their picture in the inventory.
/// </summary>
public class AvatarController : MonoBehaviour
{
    [System.Serializable]
    public class AvatarData
    {
        public string id;
        public string name;
        public Sprite tile;
        public Sprite tileBordure;
        public GameObject inventoryPrefab;
    }

    public static AvatarController instance;

    public List<AvatarData> avatars = new List<AvatarData>();

    void Awake()
    {
        instance = this;
    }

    public int GetIndexForName(string id)
    {
        return avatars.FindIndex(a => a.id == id);
    }

    AvatarData Get(string id)
    {
        return avatars.Find(a => a.id == id);
    }

    public Sprite GetTile(string id)
    {
        AvatarData avatar = Get(id);
        return avatar == null ? null : avatar.tile;
    }

    public Sprite GetTileBordure(string id)
    {
        AvatarData avatar = Get(id);
        return avatar == null ? null : avatar.tileBordure;
    }

    public GameObject GetInventoryPrefab(string id)
    {
        AvatarData avatar = Get(id);
        return avatar == null ? null : avatar.inventoryPrefab;
    }

    public string GetName(string id)
    {
        AvatarData avatar = Get(id);
        return avatar == null ? null : avatar.name;
    }
}
