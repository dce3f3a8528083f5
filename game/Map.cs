/*
 * Decides whether a grid cell is a wall by reading a pixel from a mode-specific texture. The hard
 * and insane textures load from Resources on first use and stay cached in static fields. The
 * custom texture is whatever ChangeMap last loaded. Normal mode, and any mode above CUSTOM_MODE,
 * never has walls.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
    private static Texture2D levelBitmapHard;
    private static Texture2D levelBitmapInsane;
    private static Texture2D levelCustom;

    public static int hCells = 80;
    public static int startCell;

    public static bool GetIfIsWall(int cellId)
    {
        int mode = ModeManager.GetMode();
        if(mode == ModeManager.NORMAL_MODE)
        {
            return false;
        }
        if (mode == ModeManager.HARD_MODE)
        {
            if (levelBitmapHard == null)
            {
                levelBitmapHard = Resources.Load("image") as Texture2D;
            }
        }
        else if  (mode == ModeManager.INSANE_MODE)
        {
            if (levelBitmapInsane == null)
            {
                levelBitmapInsane = Resources.Load("insane") as Texture2D;
            }
        }

        // Custom mode loads nothing here, so ChangeMap must run first.
        return isWhitePixel(ConvertIDToCellCoord(cellId), mode);
    }

    public static void ChangeMap(string mapName)
    {
        levelCustom = Resources.Load(mapName) as Texture2D;
    }

    private static bool isWhitePixel(CellCoord cellCoord, int mode)
    {
        if (mode == ModeManager.NORMAL_MODE || mode > ModeManager.CUSTOM_MODE) return false;

        Texture2D levelBitmap = mode == ModeManager.HARD_MODE ? levelBitmapHard : levelBitmapInsane;

        if(mode == ModeManager.CUSTOM_MODE)
        {
            levelBitmap = levelCustom;
        }

        
        // The row is flipped because texture row 0 is the bottom. Any pixel with grayscale above
        // zero counts as a wall, so only pure black is open.
        float white = levelBitmap.GetPixel(cellCoord.x, hCells - 1 - cellCoord.y).grayscale;

        return white > 0;
    }

    private static CellCoord ConvertIDToCellCoord(int cellID)
    {
        // The grid is 80 cells wide, so cell 165 becomes x 5, y 2, which reads pixel row 77.
        return new CellCoord { x = cellID % hCells, y = cellID / hCells };
    }
}
