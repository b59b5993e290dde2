/*
 * Describes inserted columns with content as a data-or-formula insert shown with cell changes;
 * EmptyColumnsInserted is the structure-only counterpart with no details.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class ColumnsInserted : ColumnDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public ColumnsInserted(int startColumn, int endColumn, IEnumerable<ExcelChange> changes) : base(startColumn,
        endColumn, changes)
    {
    }

    internal ColumnsInserted(string startColumn, string endColumn, IEnumerable<ExcelChange> changes) : base(
        startColumn, endColumn, changes)
    {
    }

    /// <summary>
    /// A ColumnCount of one picks "Column ... was inserted", and any other count picks "Columns ...
    /// were inserted".
    /// </summary>
    public override string Text => ColumnCount == 1
        ? "Column " + GetLocation() + " was inserted"
        : "Columns " + GetLocation() + " were inserted";
}
