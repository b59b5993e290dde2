/*
 * Describes deleted rows with content as a data-or-formula delete shown with cell changes; both
 * constructors forward the start row, end row and changes to the base unchanged.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class RowsDeleted : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public RowsDeleted(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow, changes)
    {
    }

    internal RowsDeleted(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }
    
    /// <summary>
    /// A RowCount of one gives "Row ... was deleted"; any other count gives "Rows ... were
    /// deleted".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Row " + GetLocation() + " was deleted"
        : "Rows " + GetLocation() + " were deleted";
}
