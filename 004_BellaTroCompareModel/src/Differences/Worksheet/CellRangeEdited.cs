/*
 * Describes edits across a block of cells bounded by a start and end row and column, given either
 * as numbers or as two cell references, and words its text by the kind of change it holds.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class CellRangeEdited : CellRangeDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public CellRangeEdited(int startRow, int startColumn, int endRow, int endColumn, IEnumerable<ExcelChange> changes) :
        base(startRow, startColumn, endRow, endColumn, changes)
    {
    }

    internal CellRangeEdited(string startCell, string endCell, IEnumerable<ExcelChange> changes) :
        base(startCell, endCell, changes)
    {
    }

    /// <summary>
    /// ChangesType picks the wording: value-to-formula and formula-to-value changes get fixed
    /// phrases with no label, while every other type falls back to the GetLabel result, then "
    /// edited in cells ", then the location.
    /// </summary>
    public override string Text => ChangesType switch
    {
        ChangeType.ValueChangeToFormula => "Values changed to formulas in cells " + GetLocation(),
        ChangeType.FormulaChangeToValue => "Formulas changed to values in cells " + GetLocation(),
        _ => GetLabel() + " edited in cells " + GetLocation()
    };
}
