/*
 * Builds link data that points a change or difference at its place in file 1 or file 2, as a
 * string array holding either one name or a name followed by a location or line number. Both
 * public methods first drop actions that cannot exist in the asked file, then choose the form by
 * the runtime type of the change or difference. Every name goes through one of three lookups,
 * which map a worksheet, query or module named in either file to its name in the asked file. The
 * lookups use the matched, deleted and inserted lists of the structures given at construction, and
 * a null from any lookup makes the whole link null.
 */
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Utility;

/// <summary>
/// Makes the data for a link from a change or difference into file 1 (the old version) or file 2
/// (the new one): the worksheet name and the cell, range, rows ("3:5") or columns ("B:D") there;
/// a worksheet, query or module name alone; or a module name and a line number. Null when the
/// change or difference has no place in that file, such as an insert in file 1.
/// </summary>
public class ExcelLinkGenerator
{
    private readonly WorkbookStructure _workbookStructure;
    private readonly QueryStructure _queryStructure;
    private readonly VbaModuleStructure _vbaModuleStructure;

    public ExcelLinkGenerator(WorkbookStructure workbookStructure, QueryStructure queryStructure, VbaModuleStructure vbaModuleStructure)
    {
        _workbookStructure = workbookStructure;
        _queryStructure = queryStructure;
        _vbaModuleStructure = vbaModuleStructure;
    }

    /// <summary>
    /// Returns one or two strings, or null when the change has no place in the given file.
    /// </summary>
    public string[]? CreateExcelChangeLink(ExcelChange change, int file)
    {
        if (IsMissingIn(change.Action, file))
        {
            return null;
        }

        switch (change)
        {
            case CellChange cellChange:
            {
                // Picks this file's own cell, so row 2 and column 1 give [sheet, "B3"].
                var cell = file == 1 ? cellChange.Cell1 : cellChange.Cell2;
                var sheet = GetWorksheetName(change.Worksheet, file);
                return cell == null || sheet == null ? null : [sheet, ExcelUtility.GetLocation(cell.Row, cell.Column)];
            }
            case RowChange rowChange:
                // A single row is written as a one-row range, so row 4 gives "5:5".
                return CreateWorksheetLink(change.Worksheet, file, ExcelUtility.GetRowName(rowChange.Row) + ":" + ExcelUtility.GetRowName(rowChange.Row));
            case ColumnChange columnChange:
                // Likewise column 1 gives "B:B".
                return CreateWorksheetLink(change.Worksheet, file, ExcelUtility.GetColumnName(columnChange.Column) + ":" + ExcelUtility.GetColumnName(columnChange.Column));
            case VbaCodeChange codeChange:
            {
                // A line number is null when that line is not in this file, and then no link is
                // made.
                var line = file == 1 ? codeChange.LineNumber1 : codeChange.LineNumber2;
                var module = GetModuleName(codeChange.Module, file);
                return line == null || module == null ? null : [module, line.Value.ToString()];
            }
            case VbaChange vbaChange:
                return CreateNameLink(GetModuleName(vbaChange.Module, file));
            case QueryChange queryChange:
                return CreateNameLink(GetQueryName(queryChange.Query, file));
            case DefinedNameChange:
                // Defined-name changes get no link.
                return null;
            default:
                // Any other change links to its worksheet name alone, if it has a worksheet.
                return change.Worksheet == null ? null : CreateNameLink(GetWorksheetName(change.Worksheet, file));
        }
    }

    public string[]? CreateExcelDifferenceLink(ExcelDifference difference, int file)
    {
        if (IsMissingIn(difference.Action, file))
        {
            return null;
        }

        switch (difference)
        {
            case SingleCellDifference or CellRangeDifference:
            {
                // The cells of this file, which may lie elsewhere than in the other file.
                var cells = difference.Changes.OfType<CellChange>()
                    .Select(x => file == 1 ? x.Cell1 : x.Cell2)
                    .Where(x => x != null)
                    .ToList();
                var sheet = GetWorksheetName(((WorksheetDifference)difference).Worksheet, file);
                if (cells.Count == 0 || sheet == null)
                {
                    return null;
                }
                // The link spans the bounding box of this file's cells: cells at (2,1) and (4,3)
                // give "B3:D5", while a single cell gives "B3" with no colon.
                var start = ExcelUtility.GetLocation(cells.Min(x => x!.Row), cells.Min(x => x!.Column));
                var end = ExcelUtility.GetLocation(cells.Max(x => x!.Row), cells.Max(x => x!.Column));
                return [sheet, start == end ? start : start + ":" + end];
            }
            case RowDifference rowDifference:
                // StartRow 2 and EndRow 4 give "3:5".
                return CreateWorksheetLink(rowDifference.Worksheet, file, ExcelUtility.GetRowName(rowDifference.StartRow) + ":" + ExcelUtility.GetRowName(rowDifference.EndRow));
            case ColumnDifference columnDifference:
                return CreateWorksheetLink(columnDifference.Worksheet, file, ExcelUtility.GetColumnName(columnDifference.StartColumn) + ":" + ExcelUtility.GetColumnName(columnDifference.EndColumn));
            case WorksheetDifference worksheetDifference:
                return CreateNameLink(GetWorksheetName(worksheetDifference.Worksheet, file));
            // Comes before the VbaDifference case, its base class, so code differences get a line
            // number and not only the module name.
            case VbaCodeDifference codeDifference:
            {
                // Takes the first line that exists in this file, so a run whose leading lines are
                // absent here links to the first line it does have.
                var line = codeDifference.Changes.OfType<VbaCodeChange>().Select(x => file == 1 ? x.LineNumber1 : x.LineNumber2).FirstOrDefault(x => x != null);
                var module = GetModuleName(codeDifference.Module, file);
                return line == null || module == null ? null : [module, line.Value.ToString()];
            }
            case VbaDifference vbaDifference:
                return CreateNameLink(GetModuleName(vbaDifference.Module, file));
            case QueryDifference queryDifference:
                return CreateNameLink(GetQueryName(queryDifference.Query, file));
            default:
                // Any other difference type gets no link.
                return null;
        }
    }

    /// <summary>
    /// What is inserted is not in file 1, and what is deleted is not in file 2.
    /// </summary>
    private static bool IsMissingIn(ChangeAction action, int file)
    {
        // For example, an insert asked for file 1 gives true, and so does a delete asked for file
        // 2.
        return (action == ChangeAction.Insert && file == 1) || (action == ChangeAction.Delete && file == 2);
    }

    private string[]? CreateWorksheetLink(string? worksheet, int file, string location)
    {
        var sheet = GetWorksheetName(worksheet, file);
        return sheet == null ? null : [sheet, location];
    }

    private static string[]? CreateNameLink(string? name)
    {
        return name == null ? null : [name];
    }

    /// <summary>
    /// The name in the given file of a worksheet named in either file; null when that file lacks it.
    /// </summary>
    private string? GetWorksheetName(string? worksheet, int file)
    {
        if (worksheet == null) return null;
        // Matched pairs are checked against both names with exact string comparison, so a sheet
        // renamed between files resolves to its file-1 name for file 1 and its file-2 name for
        // file 2.
        foreach (var (worksheet1, worksheet2) in _workbookStructure.MatchingWorksheets)
        {
            if (worksheet2.Name == worksheet || worksheet1.Name == worksheet)
            {
                return file == 1 ? worksheet1.Name : worksheet2.Name;
            }
        }
        // An unmatched name exists in file 1 only when it was deleted, and in file 2 only when it
        // was inserted; otherwise the result is null.
        if (file == 1 && _workbookStructure.DeletedWorksheets.Any(x => x.Name == worksheet)) return worksheet;
        if (file == 2 && _workbookStructure.InsertedWorksheets.Any(x => x.Name == worksheet)) return worksheet;
        return null;
    }

    private string? GetQueryName(string? query, int file)
    {
        if (query == null) return null;
        // Same lookup as for worksheets, over the query pairs and lists.
        foreach (var (query1, query2) in _queryStructure.MatchingQueries)
        {
            if (query2.Name == query || query1.Name == query)
            {
                return file == 1 ? query1.Name : query2.Name;
            }
        }
        if (file == 1 && _queryStructure.DeletedQueries.Any(x => x.Name == query)) return query;
        if (file == 2 && _queryStructure.InsertedQueries.Any(x => x.Name == query)) return query;
        return null;
    }

    private string? GetModuleName(string? module, int file)
    {
        if (module == null) return null;
        // Same lookup again, over the VBA module pairs and lists.
        foreach (var (module1, module2) in _vbaModuleStructure.MatchingVbaModules)
        {
            if (module2.Name == module || module1.Name == module)
            {
                return file == 1 ? module1.Name : module2.Name;
            }
        }
        if (file == 1 && _vbaModuleStructure.DeletedVbaModules.Any(x => x.Name == module)) return module;
        if (file == 2 && _vbaModuleStructure.InsertedVbaModules.Any(x => x.Name == module)) return module;
        return null;
    }
}
