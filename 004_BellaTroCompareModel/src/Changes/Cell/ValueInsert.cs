/*
 * Records a value present only in the second workbook's cell, classed as a value change with the
 * Insert action. Every first-side property is null.
 */
using System.Text.Json.Serialization;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.Model.Changes.Cell;

public class ValueInsert : CellChange, IFormattedValueChange
{
    public override ChangeAction Action => ChangeAction.Insert;
    public override ChangeCategory Category => ChangeCategory.ValueChange;
    public override string Text => "Value insert";
    [JsonIgnore] public override object? Value1 { get; }
    [JsonIgnore] public override object? Value2 { get; }
    /// <summary>
    /// Serialized as "value1" and "value2" in place of the ignored raw values, so "value1" is
    /// always null.
    /// </summary>
    [JsonPropertyName("value1")] public string FormattedValue1 { get; }
    [JsonPropertyName("value2")] public string FormattedValue2 { get; }
    [JsonIgnore] public string NumberFormat1 { get; }
    [JsonIgnore] public string NumberFormat2 { get; }

    public ValueInsert(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = null;
        Value2 = cell2.Value;
        FormattedValue1 = null!;
        FormattedValue2 = cell2.GetFormattedValue();
        NumberFormat1 = null!;
        NumberFormat2 = cell2.NumberFormat;
    }

    /// <summary>
    /// Formatted strings and number formats are not set here and stay null.
    /// </summary>
    internal ValueInsert(string worksheet, string cell, object? value2) : base(worksheet, cell)
    {
        Value1 = null;
        Value2 = value2;
    }

    public override string ToString()
    {
        return $"ValueInsert, {Location}: {Value2}";
    }
}
