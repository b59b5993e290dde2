/*
 * Records a cell whose first version held a formula and whose second holds a plain value, filed as
 * an edit in the value-and-formula category. The public constructor copies the old formula from
 * the first cell, then the new value, formatted value and number format from the second. The first
 * side's formatted value and number format stay null because that side held a formula, not a value
 * to format.
 */
using System.Text.Json.Serialization;

namespace BellaTro.Compare.Model.Changes.Cell;

/// <summary>
/// Represents a change from a formula to a value entered in a cell within a worksheet.
/// </summary>
public class FormulaChangeToValue : CellChange, IFormattedValueChange
{
    // Added for unit testing
    internal FormulaChangeToValue(string worksheet, string cell, string formula1, object value2) : base(worksheet, cell)
    {
        Value1 = formula1;
        Value2 = value2;
    }

    public FormulaChangeToValue(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = cell1.Formula;
        Value2 = cell2.Value;
        // Null by design: the first cell is read only for its formula.
        FormattedValue1 = null;
        FormattedValue2 = cell2.GetFormattedValue();
        NumberFormat1 = null;
        NumberFormat2 = cell2.NumberFormat;
    }

    public override ChangeAction Action
    {
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.ValueAndFormulaChange; }
    }

    public override string Text
    {
        get { return "Formula changed to value"; }
    }

    public override object? Value1 { get; }

    [JsonIgnore]
    public override object? Value2 { get; }

    [JsonIgnore]
    public string? FormattedValue1 { get; }

    /// <summary>
    /// Value2 is ignored in JSON, so the key value2 carries this formatted text instead of the raw
    /// value.
    /// </summary>
    [JsonPropertyName("value2")]
    public string? FormattedValue2 { get; }

    [JsonIgnore]
    public string? NumberFormat1 { get; }

    [JsonIgnore]
    public string? NumberFormat2 { get; }

    public override string ToString()
    {
        return $"{nameof(FormulaChangeToValue)}, {Location}: {Value1} => {Value2}";
    }
}
