using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players' colours, each with the border tile drawn in it.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static ColorManager instance;

    public List<Color> colors = new List<Color>();
    public List<Sprite> borderTiles = new List<Sprite>();

    void Awake()
    {
        instance = this;
    }

    public Sprite GetBorderTileByColor(Color color)
    {
        int index = colors.IndexOf(color);
        return index < 0 ? null : borderTiles[index];
    }
}
