/*
 * Holds the grid as a flat list of cells whose id is row * hCells + column, and finds neighbours
 * by arithmetic on that id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid: hCells cells a row, vCells rows, numbered row by row from the top left.
/// </summary>
public class CellManager : MonoBehaviour
{
    public static CellManager instance;

    public GameObject mainPlayer;
    public GameObject tilePrefab;
    public Sprite tileCapturedSprite;
    public GameObject diamondPrefab;
    public GameObject SpawnedDiamondPrefab;
    public GameObject wallPrefab;
    public GameObject wallTBPrefab;

    public int nbInnerWalls;
    public int hCells = 80;
    public int vCells = 80;

    public List<Cell> cellsList = new List<Cell>();

    void Awake()
    {
        instance = this;
    }

    public Cell GetCell(int id)
    {
        return id >= 0 && id < cellsList.Count ? cellsList[id] : null;
    }

    /// <summary>
    /// 0 up, 1 right, 2 down, 3 left; null off the grid.
    /// </summary>
    public Cell GetNextCell(int dir, int id)
    {
        int x = id % hCells;
        // Left and right moves stop at the row edges, which id arithmetic alone would wrap: with
        // hCells 80, moving right from id 79 would give 80, the first cell of the next row. Up and
        // down need no check because GetCell returns null for ids outside the list.
        if ((dir == 1 && x == hCells - 1) || (dir == 3 && x == 0)) return null;
        int[] steps = { -hCells, 1, hCells, -1 };
        return GetCell(id + steps[dir]);
    }

    public void CreateGrid(int nbBot)
    {
        for (int y = 0; y < vCells; y++)
        {
            for (int x = 0; x < hCells; x++)
            {
                // Each cell takes its id from the list's current count, which matches its
                // position, and is given the row index negated.
                Cell cell = new Cell(x, -y, cellsList.Count, tilePrefab);
                cell.DrawSprite();
                cellsList.Add(cell);
            }
        }
    }

    public void DestroyGrid()
    {
        foreach (Cell cell in cellsList)
        {
            Destroy(cell.prefabInstance);
            cell.removeWall();
            cell.removeDiamond();
        }
        cellsList.Clear();
        nbInnerWalls = 0;
    }
}
