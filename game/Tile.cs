using UnityEngine;

/// <summary>
/// The tile object of a cell, with its owner.
/// </summary>
public class Tile : MonoBehaviour
{
    public int id;
    public int owner;
    public bool captured;
}
