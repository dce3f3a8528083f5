using UnityEngine;

/// <summary>
/// A diamond thrown towards a cell.
/// </summary>
public class SpawnedDiamondController : MonoBehaviour
{
    public Cell targetCell;
}
