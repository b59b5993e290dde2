/*
 * Describes columns that became visible again as a structure edit with no change details; it is
 * the counterpart of ColumnsHidden, with the same action, category and display type.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class ColumnsVisible : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public ColumnsVisible(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal ColumnsVisible(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    /// <summary>
    /// Only a ColumnCount of exactly one gets "Column ... was made visible"; any other count gets
    /// "Columns ... were made visible".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Column " + GetLocation() + " was made visible"
        : "Columns " + GetLocation() + " were made visible";
}
