/*
 * Fills the attached mesh's vertex colors with two fixed colors, alternating, when it starts.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    void Start()
    {
        Color color1;
        ColorUtility.TryParseHtmlString("#ABF8E3", out color1);

        Color color2;
        ColorUtility.TryParseHtmlString("#FFFBDB", out color2);

        var colors = new Color[] { color2, color1, color2, color1 };
        GetComponent<MeshFilter>().mesh.colors = colors;
    }
}
