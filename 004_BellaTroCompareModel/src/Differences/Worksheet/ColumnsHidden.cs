/*
 * Describes columns that became hidden as a structure edit with no change details; the numeric and
 * string constructors both pass the start and end columns straight to the base.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class ColumnsHidden : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public ColumnsHidden(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal ColumnsHidden(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    /// <summary>
    /// Singular wording only when ColumnCount is exactly one; otherwise the text is "Columns " plus
    /// the location plus " were made hidden".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Column " + GetLocation() + " was made hidden"
        : "Columns " + GetLocation() + " were made hidden";
}
