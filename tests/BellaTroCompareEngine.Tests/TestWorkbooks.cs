using Aspose.Cells;
using BellaTro.Compare.Engine;
using BellaTro.Compare.Engine.IO;
using BellaTro.Compare.Model;
using ClosedXML.Excel;

namespace BellaTroCompareEngine.Tests;

/// <summary>
/// Writes small workbooks for the tests and compares two of them as the API does: each file is
/// read with ExcelReader and the pair goes through ExcelComparator.
/// </summary>
internal static class TestWorkbooks
{
    public static string Write(Action<XLWorkbook> build, string extension = ".xlsx")
    {
        var path = Path.Combine(Path.GetTempPath(), "bellatro-" + Guid.NewGuid().ToString("N") + extension);
        using var workbook = new XLWorkbook();
        build(workbook);
        workbook.SaveAs(path, new SaveOptions { EvaluateFormulasBeforeSaving = true });
        return path;
    }

    /// <summary>
    /// One sheet, "Data", filled row by row; a string starting with '=' is a formula.
    /// </summary>
    public static Action<XLWorkbook> Sheet(params object?[][] rows) => workbook => Fill(workbook.AddWorksheet("Data"), rows);

    public static void Fill(IXLWorksheet sheet, params object?[][] rows)
    {
        for (var r = 0; r < rows.Length; r++)
        {
            for (var c = 0; c < rows[r].Length; c++)
            {
                var cell = sheet.Cell(r + 1, c + 1);
                switch (rows[r][c])
                {
                    case null: break;
                    case string s when s.StartsWith('='): cell.FormulaA1 = s; break;
                    case string s: cell.Value = s; break;
                    case double d: cell.Value = d; break;
                    case int i: cell.Value = i; break;
                }
            }
        }
    }

    public static ComparisonResult Compare(Action<XLWorkbook> build1, Action<XLWorkbook> build2, ComparisonMode mode = default)
    {
        return Compare(Write(build1), Write(build2), mode);
    }

    public static ComparisonResult Compare(string file1, string file2, ComparisonMode mode = default)
    {
        try
        {
            Workbook workbook1 = ExcelReader.LoadFile(file1);
            Workbook workbook2 = ExcelReader.LoadFile(file2);
            return new ExcelComparator().Compare(workbook1, workbook2, mode, CancellationToken.None);
        }
        finally
        {
            File.Delete(file1);
            File.Delete(file2);
        }
    }
}
