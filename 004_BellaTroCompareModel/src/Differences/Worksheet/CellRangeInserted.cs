/*
 * Describes cells inserted across a range given by start and end row and column numbers or by two
 * cell references, as a data-or-formula insert shown with cell changes.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class CellRangeInserted : CellRangeDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public CellRangeInserted(int startRow, int startColumn, int endRow, int endColumn,
        IEnumerable<ExcelChange> changes) : base(startRow, startColumn, endRow, endColumn, changes)
    {
    }

    internal CellRangeInserted(string startCell, string endCell, IEnumerable<ExcelChange> changes) : base(startCell,
        endCell, changes)
    {
    }

    /// <summary>
    /// Unlike CellRangeEdited there is no branch on the change type, so the GetLabel result always
    /// leads the text, followed by " inserted in cells " and the location.
    /// </summary>
    public override string Text => GetLabel() + " inserted in cells " + GetLocation();
}
