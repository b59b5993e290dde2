/*
 * Describes content deleted from one cell, located either by row and column numbers or by a cell
 * reference, as a data-or-formula delete shown with cell changes.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class SingleCellDeleted : SingleCellDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public SingleCellDeleted(int row, int column, IEnumerable<ExcelChange> changes) : base(row, column, changes)
    {
    }

    internal SingleCellDeleted(string cell, IEnumerable<ExcelChange> changes) : base(cell, changes)
    {
    }

    /// <summary>
    /// The text is always the GetLabel result, then " deleted in cell ", then the location, with no
    /// branch on the change type.
    /// </summary>
    public override string Text => GetLabel() + " deleted in cell " + GetLocation();
}
