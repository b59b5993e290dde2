namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// The used part of a worksheet, from A1 to its last row and column that hold data. LastRow and
/// LastColumn are 0-based indices, so Height and Width are one more.
/// </summary>
public class CellRange
{
    public int LastRow { get; set; }
    public int LastColumn { get; set; }

    public int Height => LastRow + 1;
    public int Width => LastColumn + 1;
}
