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

    // AvatarData is a plain class, so a missing avatar is a real null.
    AvatarData Get(string id)
    {
        return avatars.Find(a => a.id == id);
    }

    public Sprite GetTile(string id)
    {
        return Get(id)?.tile;
    }

    public Sprite GetTileBordure(string id)
    {
        return Get(id)?.tileBordure;
    }

    public GameObject GetInventoryPrefab(string id)
    {
        return Get(id)?.inventoryPrefab;
    }

    public string GetName(string id)
    {
        return Get(id)?.name;
    }
}
