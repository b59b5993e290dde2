/*
 * Records a cell whose value exists in the first workbook and is gone in the second. It is classed
 * as a value change with the Delete action.
 */
using System.Text.Json.Serialization;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.Model.Changes.Cell;

public class ValueDelete : CellChange, IFormattedValueChange
{
    public override ChangeAction Action => ChangeAction.Delete;
    public override ChangeCategory Category => ChangeCategory.ValueChange;
    public override string Text => "Value delete";
    [JsonIgnore] public override object? Value1 { get; }
    [JsonIgnore] public override object? Value2 { get; }
    /// <summary>
    /// Only the formatted strings are serialized, as "value1" and "value2". Value2 is null because
    /// nothing remains in cell2.
    /// </summary>
    [JsonPropertyName("value1")] public string FormattedValue1 { get; }
    [JsonPropertyName("value2")] public string FormattedValue2 { get; }
    [JsonIgnore] public string NumberFormat1 { get; }
    [JsonIgnore] public string NumberFormat2 { get; }

    public ValueDelete(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = cell1.Value;
        Value2 = null;
        FormattedValue1 = cell1.GetFormattedValue();
        FormattedValue2 = null!;
        NumberFormat1 = cell1.NumberFormat;
        NumberFormat2 = null!;
    }

    /// <summary>
    /// Sets only the raw old value, so the formatted strings and number formats stay null.
    /// </summary>
    internal ValueDelete(string worksheet, string cell, object? value1) : base(worksheet, cell)
    {
        Value1 = value1;
        Value2 = null;
    }

    public override string ToString()
    {
        return $"ValueDelete, {Location}: {Value1}";
    }
}
