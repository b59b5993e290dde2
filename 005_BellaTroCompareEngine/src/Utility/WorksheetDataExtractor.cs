using System.Globalization;
using System.Text.RegularExpressions;
using Aspose.Cells;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Utility;

/// <summary>
/// Reads the used range of a worksheet, from A1 to its last row and column with content, and
/// hashes every cell, row and column of it for the row and column alignment.
/// </summary>
public class WorksheetDataExtractor
{
    // A1 references outside a name or function; turned into offsets from the cell, so that a
    // formula moved with its row by an inserted row still hashes the same.
    private static readonly Regex ReferenceRegex = new(@"(?<![\p{L}\p{N}_.$])(\$?)([A-Za-z]{1,3})(\$?)(\d+)(?![\p{L}\p{N}_(!])", RegexOptions.Compiled);

    public WorksheetData GetData(Worksheet sheet)
    {
        var cells = sheet.GetAllCells().Where(x => x.Value != null || x.Formula != null).ToList();
        if (cells.Count == 0)
        {
            return new WorksheetData
            {
                CellRange = null,
                CellHashes = new uint[0, 0],
                RowHashes = [],
                ColumnHashes = [],
                NonEmptyRows = [],
                NonEmptyColumns = []
            };
        }

        var cellRange = new CellRange { LastRow = cells.Max(x => x.Row), LastColumn = cells.Max(x => x.Column) };
        var cellHashes = new uint[cellRange.Height, cellRange.Width];
        foreach (var cell in cells)
        {
            cellHashes[cell.Row, cell.Column] = HashCell(cell);
        }

        var rowHashes = new uint[cellRange.Height];
        for (var row = 0; row < cellRange.Height; row++)
        {
            rowHashes[row] = Combine(Enumerable.Range(0, cellRange.Width).Select(column => cellHashes[row, column]));
        }

        var columnHashes = new uint[cellRange.Width];
        for (var column = 0; column < cellRange.Width; column++)
        {
            columnHashes[column] = Combine(Enumerable.Range(0, cellRange.Height).Select(row => cellHashes[row, column]));
        }

        return new WorksheetData
        {
            CellRange = cellRange,
            CellHashes = cellHashes,
            RowHashes = rowHashes,
            ColumnHashes = columnHashes,
            NonEmptyRows = rowHashes.Select((hash, row) => (hash, row)).Where(x => x.hash != 0).Select(x => x.row).ToList(),
            NonEmptyColumns = columnHashes.Select((hash, column) => (hash, column)).Where(x => x.hash != 0).Select(x => x.column).ToList()
        };
    }

    /// <summary>
    /// A formula hashes by its text with relative references, a constant by its type and value.
    /// Never 0, which stands for an empty cell.
    /// </summary>
    private static uint HashCell(ExcelCell cell)
    {
        var text = cell.Formula != null
            ? "f:" + ReferenceRegex.Replace(cell.Formula, match => RelativeReference(match, cell.Row, cell.Column))
            : "v:" + cell.Value!.GetType().Name + ":" + Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
        var hash = Hash(text);
        return hash == 0 ? 1 : hash;
    }

    private static string RelativeReference(Match match, int row, int column)
    {
        var referencedColumn = ExcelUtility.GetColumnIndex(match.Groups[2].Value);
        var referencedRow = ExcelUtility.GetRowIndex(match.Groups[4].Value);
        var columnPart = match.Groups[1].Value == "$" ? "C" + referencedColumn : "C[" + (referencedColumn - column) + "]";
        var rowPart = match.Groups[3].Value == "$" ? "R" + referencedRow : "R[" + (referencedRow - row) + "]";
        return rowPart + columnPart;
    }

    /// <summary>
    /// Hash of a row or column from its cell hashes; 0 when every cell is empty.
    /// </summary>
    private static uint Combine(IEnumerable<uint> hashes)
    {
        var list = hashes.ToList();
        if (list.All(x => x == 0))
        {
            return 0;
        }
        var hash = Hash(string.Join(",", list));
        return hash == 0 ? 1 : hash;
    }

    /// <summary>
    /// FNV-1a over the UTF-16 code units, the same in every run.
    /// </summary>
    private static uint Hash(string text)
    {
        var hash = 2166136261u;
        foreach (var c in text)
        {
            hash = (hash ^ c) * 16777619u;
        }
        return hash;
    }
}
