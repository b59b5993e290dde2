using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference over a run of whole columns, StartColumn to EndColumn inclusive (0-based).
/// </summary>
public abstract class ColumnDifference : WorksheetDifference
{
    public int StartColumn { get; }
    public int EndColumn { get; }

    public int ColumnCount => EndColumn - StartColumn + 1;

    protected ColumnDifference(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(changes)
    {
        StartColumn = startColumn;
        EndColumn = endColumn;
    }

    /// <summary>
    /// Takes column names such as "B" and "D".
    /// </summary>
    internal ColumnDifference(string startColumn, string endColumn, IEnumerable<ExcelChange> changes)
        : this(ExcelUtility.GetColumnIndex(startColumn), ExcelUtility.GetColumnIndex(endColumn), changes)
    {
    }

    /// <summary>
    /// One column gives "B", a run gives "B:D".
    /// </summary>
    public override string GetLocation()
    {
        return StartColumn == EndColumn
            ? ExcelUtility.GetColumnName(StartColumn)
            : ExcelUtility.GetColumnName(StartColumn) + ":" + ExcelUtility.GetColumnName(EndColumn);
    }
}
