/*
 * Describes inserted empty columns as a structure insert with no change details; it is the
 * counterpart of ColumnsInserted for columns without content.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class EmptyColumnsInserted : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyColumnsInserted(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal EmptyColumnsInserted(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(
        startColumn, endColumn, changes)
    {
    }

    /// <summary>
    /// Singular only for a ColumnCount of exactly one; otherwise the text is "Empty columns " plus
    /// the location plus " were inserted".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Empty column " + GetLocation() + " was inserted"
        : "Empty columns " + GetLocation() + " were inserted";
}
