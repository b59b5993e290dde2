/*
 * Describes content inserted into one cell as a data-or-formula insert shown with cell changes; it
 * matches SingleCellDeleted apart from its action and wording.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class SingleCellInserted : SingleCellDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public SingleCellInserted(int row, int column, IEnumerable<ExcelChange> changes) : base(row, column, changes)
    {
    }

    internal SingleCellInserted(string cell, IEnumerable<ExcelChange> changes) : base(cell, changes)
    {
    }

    /// <summary>
    /// There is no change-type branch here, so the text is always the GetLabel result, then "
    /// inserted in cell ", then the location.
    /// </summary>
    public override string Text => GetLabel() + " inserted in cell " + GetLocation();
}
