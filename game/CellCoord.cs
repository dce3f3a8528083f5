/// <summary>
/// A cell's column and row.
/// </summary>
public struct CellCoord
{
    public int x;
    public int y;
}
