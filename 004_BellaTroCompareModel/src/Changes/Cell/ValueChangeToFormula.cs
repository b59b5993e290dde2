/*
 * Records a cell that held a constant in the first workbook and a formula in the second. It keeps
 * the old value with its formatted text and number format, and keeps the new formula text as
 * Value2.
 */
using System.Text.Json.Serialization;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.Model.Changes.Cell;

public class ValueChangeToFormula : CellChange, IFormattedValueChange
{
    public override ChangeAction Action => ChangeAction.Edit;
    public override ChangeCategory Category => ChangeCategory.ValueAndFormulaChange;
    public override string Text => "Value changed to formula";
    [JsonIgnore] public override object? Value1 { get; }
    public override object? Value2 { get; }
    /// <summary>
    /// JSON carries the formatted old value as "value1" in place of the ignored raw Value1. Value2,
    /// the formula, has no ignore attribute and is written under its own name.
    /// </summary>
    [JsonPropertyName("value1")] public string FormattedValue1 { get; }
    [JsonIgnore] public string FormattedValue2 { get; }
    [JsonIgnore] public string NumberFormat1 { get; }
    [JsonIgnore] public string NumberFormat2 { get; }

    public ValueChangeToFormula(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = cell1.Value;
        Value2 = cell2.Formula;
        FormattedValue1 = cell1.GetFormattedValue();
        // The second side is a formula, so no formatted value or number format is read from cell2.
        FormattedValue2 = null!;
        NumberFormat1 = cell1.NumberFormat;
        NumberFormat2 = null!;
    }

    /// <summary>
    /// Sets only the raw value and formula, so the formatted strings and number formats stay null.
    /// </summary>
    internal ValueChangeToFormula(string worksheet, string cell, object? value1, string? formula2) : base(worksheet, cell)
    {
        Value1 = value1;
        Value2 = formula2;
    }

    public override string ToString()
    {
        return $"ValueChangeToFormula, {Location}: {Value1} => {Value2}";
    }
}
