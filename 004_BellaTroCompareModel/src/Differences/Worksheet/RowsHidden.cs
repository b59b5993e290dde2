/*
 * Describes rows that became hidden as a structure edit with no change details, sharing its
 * action, category and display type with RowsVisible.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class RowsHidden : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public RowsHidden(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow, changes)
    {
    }

    internal RowsHidden(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }
    
    /// <summary>
    /// Only a RowCount of exactly one uses "Row ... was made hidden"; otherwise the text reads
    /// "Rows ... were made hidden".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Row " + GetLocation() + " was made hidden"
        : "Rows " + GetLocation() + " were made hidden";
}
