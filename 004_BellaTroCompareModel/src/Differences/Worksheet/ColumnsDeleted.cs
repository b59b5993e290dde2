/*
 * Describes a run of deleted columns, given as numeric or string start and end columns, as a
 * data-or-formula delete displayed with its cell changes.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class ColumnsDeleted : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public ColumnsDeleted(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal ColumnsDeleted(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    /// <summary>
    /// ColumnCount decides the grammar: exactly one column reads "Column ... was deleted", and any
    /// other count reads "Columns ... were deleted".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Column " + GetLocation() + " was deleted"
        : "Columns " + GetLocation() + " were deleted";
}
