/*
 * Describes inserted empty rows as a structure insert displayed with no change details, unlike
 * RowsInserted, which is shown with cell changes.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class EmptyRowsInserted : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyRowsInserted(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }

    internal EmptyRowsInserted(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow,
        endRow, changes)
    {
    }

    /// <summary>
    /// Singular only when RowCount is exactly one; otherwise the text is "Empty rows " plus the
    /// location plus " were inserted".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Empty row " + GetLocation() + " was inserted"
        : "Empty rows " + GetLocation() + " were inserted";
}
