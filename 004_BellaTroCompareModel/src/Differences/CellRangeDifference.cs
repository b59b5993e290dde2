using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference over a block of cells, from the start cell to the end cell inclusive (0-based).
/// </summary>
public abstract class CellRangeDifference : WorksheetDifference
{
    public int StartRow { get; }
    public int StartColumn { get; }
    public int EndRow { get; }
    public int EndColumn { get; }

    protected CellRangeDifference(int startRow, int startColumn, int endRow, int endColumn, IEnumerable<ExcelChange> changes) : base(changes)
    {
        StartRow = startRow;
        StartColumn = startColumn;
        EndRow = endRow;
        EndColumn = endColumn;
    }

    /// <summary>
    /// Takes cell names such as "B3" and "C5".
    /// </summary>
    internal CellRangeDifference(string startCell, string endCell, IEnumerable<ExcelChange> changes) : base(changes)
    {
        ExcelUtility.LocationToRowColumn(startCell, out var startRow, out var startColumn);
        ExcelUtility.LocationToRowColumn(endCell, out var endRow, out var endColumn);
        StartRow = startRow;
        StartColumn = startColumn;
        EndRow = endRow;
        EndColumn = endColumn;
    }

    /// <summary>
    /// Gives the range as "B3:C5".
    /// </summary>
    public override string GetLocation()
    {
        return ExcelUtility.GetLocation(StartRow, StartColumn) + ":" + ExcelUtility.GetLocation(EndRow, EndColumn);
    }
}
