/*
 * Describes an edit to one cell, located by row and column numbers or by a cell reference, with
 * text that depends on the kind of change recorded.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class SingleCellEdited : SingleCellDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public SingleCellEdited(int row, int column, IEnumerable<ExcelChange> changes) : base(row, column, changes)
    {
    }

    internal SingleCellEdited(string cell, IEnumerable<ExcelChange> changes) : base(cell, changes)
    {
    }

    /// <summary>
    /// Value-to-formula and formula-to-value changes get their own wording without a label; any
    /// other ChangesType uses the GetLabel result, then " edited in cell ", then the location.
    /// </summary>
    public override string Text => ChangesType switch
    {
        ChangeType.ValueChangeToFormula => "Value changed to formula in cell " + GetLocation(),
        ChangeType.FormulaChangeToValue => "Formula changed to value in cell " + GetLocation(),
        _ => GetLabel() + " edited in cell " + GetLocation()
    };
}
