using System.Text;
using System.Text.RegularExpressions;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Utility;

/// <summary>
/// Rewrites a formula of the first workbook as it reads in the second, so the two can be compared
/// as text: references move with the rows and columns inserted and deleted on their sheet,
/// renamed sheets and defined names take their new names, and a reference to a deleted row,
/// column or sheet becomes #REF!, as the spreadsheet does when they are removed.
/// </summary>
public class FormulaTransformer
{
    // A reference, optionally after a sheet: B3, $B$3:C5, B:D or 3:5. It must not go on as a name,
    // a function call or a sheet prefix.
    private static readonly Regex ReferenceRegex = new(
        @"\G(?:(?<sheet>'(?:[^']|'')+'|[\p{L}_][\p{L}\p{N}_.]*)!)?" +
        @"(?<ref>\$?[A-Za-z]{1,3}\$?\d+(?::\$?[A-Za-z]{1,3}\$?\d+)?|\$?[A-Za-z]{1,3}:\$?[A-Za-z]{1,3}|\$?\d+:\$?\d+)" +
        @"(?![\p{L}\p{N}_.(!\[])",
        RegexOptions.Compiled);
    private static readonly Regex NameRegex = new(@"\G[\p{L}_\\][\p{L}\p{N}_.\\]*", RegexOptions.Compiled);
    private static readonly Regex NumberRegex = new(@"\G\d+(?:\.\d*)?(?:[eE][+-]?\d+)?", RegexOptions.Compiled);
    private static readonly Regex CellRegex = new(@"^(\$?)([A-Za-z]{1,3})(\$?)(\d+)$", RegexOptions.Compiled);
    private const string RefError = "#REF!";

    private readonly WorkbookStructure _workbookStructure;
    private readonly List<WorksheetStructure> _worksheetStructures;
    private readonly Dictionary<string, WorksheetStructure> _structures;
    private readonly Dictionary<string, string> _sheetNames;
    private readonly HashSet<string> _deletedSheets;
    private readonly Dictionary<string, string> _definedNames;

    public FormulaTransformer(WorkbookStructure workbookStructure, IEnumerable<WorksheetStructure> worksheetStructures)
        : this(workbookStructure, worksheetStructures.ToList(), null)
    {
    }

    private FormulaTransformer(WorkbookStructure workbookStructure, List<WorksheetStructure> worksheetStructures, DefinedNameStructure? definedNameStructure)
    {
        _workbookStructure = workbookStructure;
        _worksheetStructures = worksheetStructures;
        // Sheet names compare without case, as in the spreadsheet.
        _structures = worksheetStructures.ToDictionary(x => x.SheetName1, StringComparer.OrdinalIgnoreCase);
        _sheetNames = workbookStructure.MatchingWorksheets.ToDictionary(x => x.Worksheet1.Name, x => x.Worksheet2.Name, StringComparer.OrdinalIgnoreCase);
        _deletedSheets = workbookStructure.DeletedWorksheets.Select(x => x.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
        _definedNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var (name1, name2, _, _) in definedNameStructure?.MatchedDefinedNames ?? [])
        {
            if (name1.Text != name2.Text)
            {
                _definedNames[name1.Text] = name2.Text;
            }
        }
    }

    /// <summary>
    /// A transformer that also renames the defined names that the given structure pairs under
    /// another name.
    /// </summary>
    public FormulaTransformer WithDefinedNameStructure(DefinedNameStructure definedNameStructure)
    {
        return new FormulaTransformer(_workbookStructure, _worksheetStructures, definedNameStructure);
    }

    public string Transform(string formula, string? sheetName)
    {
        return Transform(formula, sheetName, out _);
    }

    /// <summary>
    /// Rewrites the formula of a cell or defined name on the given sheet of the first workbook
    /// (null for the workbook); references without a sheet refer to that sheet.
    /// refErrorIntroduced tells whether a reference became #REF! because what it pointed to is
    /// gone. Text in quotes and parts the formula does not change keep their exact spelling.
    /// </summary>
    public string Transform(string formula, string? sheetName, out bool refErrorIntroduced)
    {
        refErrorIntroduced = false;
        var result = new StringBuilder(formula.Length);
        var i = 0;
        while (i < formula.Length)
        {
            var c = formula[i];
            if (c == '"')
            {
                // A text literal, where "" stands for one quote.
                var end = i + 1;
                while (end < formula.Length && (formula[end] != '"' || (end + 1 < formula.Length && formula[end + 1] == '"')))
                {
                    end += formula[end] == '"' ? 2 : 1;
                }
                end = Math.Min(end + 1, formula.Length);
                result.Append(formula, i, end - i);
                i = end;
                continue;
            }

            if (c == '[')
            {
                // A link to another workbook or a table column: copied as it is.
                var depth = 0;
                var end = i;
                do
                {
                    depth += formula[end] == '[' ? 1 : formula[end] == ']' ? -1 : 0;
                    end++;
                } while (end < formula.Length && depth > 0);
                result.Append(formula, i, end - i);
                i = end;
                continue;
            }

            var reference = ReferenceRegex.Match(formula, i);
            if (reference.Success && (c == '\'' || c == '$' || char.IsLetterOrDigit(c) || c == '_'))
            {
                result.Append(TransformReference(reference, sheetName, ref refErrorIntroduced));
                i += reference.Length;
                continue;
            }

            var name = NameRegex.Match(formula, i);
            if (name.Success)
            {
                var next = i + name.Length < formula.Length ? formula[i + name.Length] : '\0';
                // A function name or a sheet prefix is kept; a renamed defined name takes its new name.
                result.Append(next != '(' && next != '!' && _definedNames.TryGetValue(name.Value, out var newName) ? newName : name.Value);
                i += name.Length;
                continue;
            }

            var number = NumberRegex.Match(formula, i);
            var length = number.Success ? number.Length : 1;
            result.Append(formula, i, length);
            i += length;
        }

        return result.ToString();
    }

    private string TransformReference(Match match, string? sheetName, ref bool refErrorIntroduced)
    {
        var sheetGroup = match.Groups["sheet"];
        var referenceText = match.Groups["ref"].Value;
        var sheet = sheetGroup.Success ? Unquote(sheetGroup.Value) : sheetName;

        if (sheet != null && _deletedSheets.Contains(sheet))
        {
            refErrorIntroduced = true;
            return RefError + referenceText;
        }

        var prefix = "";
        if (sheetGroup.Success)
        {
            prefix = _sheetNames.TryGetValue(sheet!, out var newSheet) && newSheet != sheet ? Quote(newSheet) + "!" : sheetGroup.Value + "!";
        }

        if (sheet == null || !_structures.TryGetValue(sheet, out var structure))
        {
            return prefix + referenceText;
        }

        var newReference = MoveReference(referenceText, structure);
        if (newReference == null)
        {
            refErrorIntroduced = true;
            return prefix + RefError;
        }
        return prefix + newReference;
    }

    /// <summary>
    /// Moves a reference by the structure of its sheet; null when it points only at deleted rows
    /// or columns. A range shrinks to the rows and columns that remain.
    /// </summary>
    private static string? MoveReference(string reference, WorksheetStructure structure)
    {
        var parts = reference.Split(':');
        if (parts.Length == 1)
        {
            return MoveCell(parts[0], structure, 0);
        }

        string? start, end;
        if (char.IsDigit(parts[0].TrimStart('$')[0]))
        {
            // Whole rows such as 3:5
            var (startRow, endRow) = (ExcelUtility.GetRowIndex(parts[0]), ExcelUtility.GetRowIndex(parts[1]));
            var newStart = MoveIndex(startRow, structure.DeletedRows, structure.InsertedRows, 1);
            var newEnd = MoveIndex(endRow, structure.DeletedRows, structure.InsertedRows, -1);
            if (newStart < 0 || newEnd < 0 || newStart > newEnd) return null;
            start = Keep(parts[0], startRow, newStart, ExcelUtility.GetRowName);
            end = Keep(parts[1], endRow, newEnd, ExcelUtility.GetRowName);
        }
        else if (!CellRegex.IsMatch(parts[0]))
        {
            // Whole columns such as B:D
            var (startColumn, endColumn) = (ExcelUtility.GetColumnIndex(parts[0]), ExcelUtility.GetColumnIndex(parts[1]));
            var newStart = MoveIndex(startColumn, structure.DeletedColumns, structure.InsertedColumns, 1);
            var newEnd = MoveIndex(endColumn, structure.DeletedColumns, structure.InsertedColumns, -1);
            if (newStart < 0 || newEnd < 0 || newStart > newEnd) return null;
            start = Keep(parts[0], startColumn, newStart, ExcelUtility.GetColumnName);
            end = Keep(parts[1], endColumn, newEnd, ExcelUtility.GetColumnName);
        }
        else
        {
            start = MoveCell(parts[0], structure, 1);
            end = MoveCell(parts[1], structure, -1);
            if (start == null || end == null) return null;
            ExcelUtility.LocationToRowColumn(start, out var row1, out var column1);
            ExcelUtility.LocationToRowColumn(end, out var row2, out var column2);
            if (row1 > row2 || column1 > column2) return null;
        }

        return start + ":" + end;
    }

    /// <summary>
    /// Moves one cell name, keeping its $ signs. direction 0 gives null for a deleted row or column;
    /// 1 and -1 step to the next or previous remaining one, as the start and end of a range do.
    /// </summary>
    private static string? MoveCell(string cell, WorksheetStructure structure, int direction)
    {
        var match = CellRegex.Match(cell);
        var column = ExcelUtility.GetColumnIndex(match.Groups[2].Value);
        var row = ExcelUtility.GetRowIndex(match.Groups[4].Value);
        var newColumn = MoveIndex(column, structure.DeletedColumns, structure.InsertedColumns, direction);
        var newRow = MoveIndex(row, structure.DeletedRows, structure.InsertedRows, direction);
        if (newColumn < 0 || newRow < 0) return null;
        if (newColumn == column && newRow == row) return cell;
        return match.Groups[1].Value + ExcelUtility.GetColumnName(newColumn) + match.Groups[3].Value + ExcelUtility.GetRowName(newRow);
    }

    /// <summary>
    /// Maps a row or column index of the first sheet to the second: the remaining ones keep their
    /// order and the inserted ones push them on. For example, with row 2 inserted, old row 4 becomes
    /// 5 and old row 1 stays 1. Gives -1 when the index is deleted and direction is 0.
    /// </summary>
    private static int MoveIndex(int index, List<int> deleted, List<int> inserted, int direction)
    {
        if (deleted.Contains(index))
        {
            if (direction == 0) return -1;
            while (deleted.Contains(index)) index += direction;
            if (index < 0) return -1;
        }

        var position = index - deleted.Count(x => x < index);
        foreach (var insertedIndex in inserted.OrderBy(x => x))
        {
            if (insertedIndex <= position) position++;
        }
        return position;
    }

    private static string Keep(string part, int index, int newIndex, Func<int, string> getName)
    {
        return index == newIndex ? part : (part.StartsWith('$') ? "$" : "") + getName(newIndex);
    }

    private static string Unquote(string sheet)
    {
        return sheet.StartsWith('\'') ? sheet[1..^1].Replace("''", "'") : sheet;
    }

    private static string Quote(string sheet)
    {
        return Regex.IsMatch(sheet, @"^[\p{L}_][\p{L}\p{N}_.]*$") ? sheet : "'" + sheet.Replace("'", "''") + "'";
    }
}
