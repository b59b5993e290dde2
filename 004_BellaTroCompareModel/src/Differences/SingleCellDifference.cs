using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference in one cell, at a 0-based row and column.
/// </summary>
public abstract class SingleCellDifference : WorksheetDifference
{
    public int Row { get; }
    public int Column { get; }

    protected SingleCellDifference(int row, int column, IEnumerable<ExcelChange> changes) : base(changes)
    {
        Row = row;
        Column = column;
    }

    /// <summary>
    /// Takes a cell name such as "B3".
    /// </summary>
    internal SingleCellDifference(string cell, IEnumerable<ExcelChange> changes) : base(changes)
    {
        ExcelUtility.LocationToRowColumn(cell, out var row, out var column);
        Row = row;
        Column = column;
    }

    public override string GetLocation()
    {
        return ExcelUtility.GetLocation(Row, Column);
    }
}
