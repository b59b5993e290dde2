/*
 * Describes rows made visible again as a structure edit with no change details; it is the
 * counterpart of RowsHidden.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class RowsVisible : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public RowsVisible(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow, changes)
    {
    }

    internal RowsVisible(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }

    /// <summary>
    /// Singular wording only for a RowCount of exactly one; any other count reads "Rows ... were
    /// made visible".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Row " + GetLocation() + " was made visible"
        : "Rows " + GetLocation() + " were made visible";
}
