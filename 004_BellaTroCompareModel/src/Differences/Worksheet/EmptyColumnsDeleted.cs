/*
 * Describes deleted columns that held nothing, so it is a structure difference with no change
 * details rather than falling in the data-or-formula category of ColumnsDeleted.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class EmptyColumnsDeleted : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyColumnsDeleted(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal EmptyColumnsDeleted(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(
        startColumn, endColumn, changes)
    {
    }

    /// <summary>
    /// A ColumnCount of one reads "Empty column ... was deleted"; any other count reads "Empty
    /// columns ... were deleted".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Empty column " + GetLocation() + " was deleted"
        : "Empty columns " + GetLocation() + " were deleted";
}
