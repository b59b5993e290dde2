/*
 * Records a cell whose constant value differs between the two workbooks. It captures raw values,
 * formatted text and number formats from both cells, so either side can be shown.
 */
using System.Text.Json.Serialization;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.Model.Changes.Cell;

public class ValueEdit : CellChange, IFormattedValueChange
{
    public override ChangeAction Action => ChangeAction.Edit;
    public override ChangeCategory Category => ChangeCategory.ValueChange;
    public override string Text => "Value edit";
    [JsonIgnore] public override object? Value1 { get; }
    [JsonIgnore] public override object? Value2 { get; }
    /// <summary>
    /// JSON output carries the formatted texts as "value1" and "value2" in place of the raw
    /// objects, which are ignored.
    /// </summary>
    [JsonPropertyName("value1")] public string FormattedValue1 { get; }
    [JsonPropertyName("value2")] public string FormattedValue2 { get; }
    [JsonIgnore] public string NumberFormat1 { get; }
    [JsonIgnore] public string NumberFormat2 { get; }

    public ValueEdit(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = cell1.Value;
        Value2 = cell2.Value;
        FormattedValue1 = cell1.GetFormattedValue();
        FormattedValue2 = cell2.GetFormattedValue();
        NumberFormat1 = cell1.NumberFormat;
        NumberFormat2 = cell2.NumberFormat;
    }

    /// <summary>
    /// Sets raw values only, so the formatted strings and number formats stay null here.
    /// </summary>
    internal ValueEdit(string worksheet, string cell, object? value1, object? value2) : base(worksheet, cell)
    {
        Value1 = value1;
        Value2 = value2;
    }

    public override string ToString()
    {
        return $"ValueEdit, {Location}: {Value1} => {Value2}";
    }
}
