using Aspose.Cells;

namespace BellaTro.Compare.Model;

/// <summary>
/// One cell of a worksheet as the comparison sees it: its position (0-based row and column), its
/// value, its formula and how it is shown. An empty cell has a null value and formula.
/// </summary>
public class ExcelCell
{
    private readonly Cell _cell;

    public ExcelCell(Cell cell)
    {
        _cell = cell;
    }

    public Worksheet Worksheet => _cell.Worksheet;

    public int Row => _cell.Row;

    public int Column => _cell.Column;

    /// <summary>
    /// The constant of the cell, or for a formula the value it last calculated; null when empty.
    /// </summary>
    public object Value => _cell.Value;

    /// <summary>
    /// The formula text starting with '=', or null when the cell holds no formula.
    /// </summary>
    public string Formula => _cell.Formula;

    /// <summary>
    /// The number format code of the cell, such as "0.00" or "General".
    /// </summary>
    public string NumberFormat => _cell.GetStyle().Custom;

    /// <summary>
    /// The value as the worksheet shows it under the cell's number format.
    /// </summary>
    public string GetFormattedValue()
    {
        return _cell.StringValue;
    }
}
