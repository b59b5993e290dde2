using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

/// <summary>
/// Content deleted from a block of cells, in the data or formula category.
/// </summary>
public class CellRangeDeleted : CellRangeDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public CellRangeDeleted(int startRow, int startColumn, int endRow, int endColumn,
        IEnumerable<ExcelChange> changes) : base(startRow, startColumn, endRow, endColumn, changes)
    {
    }

    public override string Text => GetLabel() + " deleted in cells " + GetLocation();
}
