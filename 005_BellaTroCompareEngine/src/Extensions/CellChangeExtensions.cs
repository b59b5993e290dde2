using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Engine.Extensions;

/// <summary>
/// Picks the cell changes of a row or column, or of a run of them. Rows and columns are 0-based
/// and compared with CellChange.Row and Column.
/// </summary>
public static class CellChangeExtensions
{
    public static IEnumerable<CellChange> GetChangesInRow(this IEnumerable<CellChange> changes, int row)
    {
        return changes.Where(x => x.Row == row);
    }

    public static IEnumerable<CellChange> GetChangesInColumn(this IEnumerable<CellChange> changes, int column)
    {
        return changes.Where(x => x.Column == column);
    }

    /// <summary>
    /// The changes with the given action in rows startRow to endRow inclusive that no difference
    /// holds yet. Deferred, so the aggregated flag is read when the result is enumerated.
    /// </summary>
    public static IEnumerable<CellChange> GetChangesInRows(this IEnumerable<CellChange> changes, int startRow, int endRow, ChangeAction action)
    {
        return changes.Where(x => !x.IsAggregated && x.Action == action && x.Row >= startRow && x.Row <= endRow);
    }

    /// <summary>
    /// The changes with the given action in columns startColumn to endColumn inclusive that no
    /// difference holds yet.
    /// </summary>
    public static IEnumerable<CellChange> GetChangesInColumns(this IEnumerable<CellChange> changes, int startColumn, int endColumn, ChangeAction action)
    {
        return changes.Where(x => !x.IsAggregated && x.Action == action && x.Column >= startColumn && x.Column <= endColumn);
    }
}
