/*
 * Describes inserted rows with content as a data-or-formula insert displayed with cell changes;
 * EmptyRowsInserted is its structure-only counterpart.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class RowsInserted : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public RowsInserted(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow, changes)
    {
    }

    internal RowsInserted(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }

    /// <summary>
    /// A RowCount of one gives "Row ... was inserted"; any other count gives "Rows ... were
    /// inserted".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Row " + GetLocation() + " was inserted"
        : "Rows " + GetLocation() + " were inserted";
}
