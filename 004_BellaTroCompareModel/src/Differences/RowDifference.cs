using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference over a run of whole rows, StartRow to EndRow inclusive (0-based).
/// </summary>
public abstract class RowDifference : WorksheetDifference
{
    public int StartRow { get; }
    public int EndRow { get; }

    public int RowCount => EndRow - StartRow + 1;

    protected RowDifference(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(changes)
    {
        StartRow = startRow;
        EndRow = endRow;
    }

    /// <summary>
    /// Takes row names such as "3" and "5".
    /// </summary>
    internal RowDifference(string startRow, string endRow, IEnumerable<ExcelChange> changes)
        : this(ExcelUtility.GetRowIndex(startRow), ExcelUtility.GetRowIndex(endRow), changes)
    {
    }

    /// <summary>
    /// One row gives "3", a run gives "3:5".
    /// </summary>
    public override string GetLocation()
    {
        return StartRow == EndRow
            ? ExcelUtility.GetRowName(StartRow)
            : ExcelUtility.GetRowName(StartRow) + ":" + ExcelUtility.GetRowName(EndRow);
    }
}
