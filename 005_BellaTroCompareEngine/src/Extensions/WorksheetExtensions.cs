using System.Collections.Generic;
using System.Linq;
using Aspose.Cells;
using Range = Aspose.Cells.Range;
using BellaTro.Compare.Model;

namespace BellaTro.Compare.Engine.Extensions;

public static class WorksheetExtensions
{
    public static ExcelCell GetCell(this Worksheet sheet, string address)
    {
        return new ExcelCell(sheet.Cells[address]);
    }

    /// <summary>
    /// Row and column are indexes into the cell grid, unlike the lettered address overload.
    /// </summary>
    public static ExcelCell GetCell(this Worksheet sheet, int row, int column)
    {
        return new ExcelCell(sheet.Cells[row, column]);
    }

    /// <summary>
    /// Enumerates the cell collection as it stands, so only cells it already holds are wrapped;
    /// blank positions never stored are skipped.
    /// </summary>
    public static IEnumerable<ExcelCell> GetAllCells(this Worksheet sheet)
    {
        return sheet.Cells.Cast<Cell>().Select(cell => new ExcelCell(cell));
    }

    /// <summary>
    ///     Extension Method:
    ///     Input: Worksheet, row index
    ///     Output: Excelcells in this row
    /// </summary>
    public static IEnumerable<ExcelCell> GetCellsInRow(this Worksheet sheet, int row)
    {
        // The row is turned into a whole-row reference such as "5:5" so the range spans the full
        // row width, not just cells that hold data.
        Range range = sheet.Cells.CreateRange($"{ExcelUtility.GetRowName(row)}:{ExcelUtility.GetRowName(row)}");

        foreach (Cell cell in range) yield return new ExcelCell(cell);
    }

    /// <summary>
    ///     Extension Method:
    ///     Input: Worksheet, column index
    ///     Output: Excelcells in this column
    /// </summary>
    public static IEnumerable<ExcelCell> GetCellsInColumn(this Worksheet sheet, int column)
    {
        // we're not going to use .MaxDataRow cause that might be to narrow
        Range columns = sheet.Cells.CreateRange($"{ExcelUtility.GetColumnName(column)}:{ExcelUtility.GetColumnName(column)}");

        foreach (Cell cell in columns) yield return new ExcelCell(cell);
    }

    /// <summary>
    ///     Extension Method:
    ///     Input: Worksheet, row index start, column index start, row index end, column stop
    ///     Output: Excelcells in this range
    /// </summary>
    public static Range CellRange(this Worksheet sheet, int startRow, int startColumn, int endRow, int endColumn)
    {
        // Both corners are inclusive, so counts add one: rows 2..4 with columns 0..0 give rowCount
        // 3 and columnCount 1. An end before its start yields a count of zero or less.
        int rowCount = endRow - startRow + 1;
        int columnCount = endColumn - startColumn + 1;
        return sheet.Cells.CreateRange(startRow, startColumn, rowCount, columnCount);
    }
}
