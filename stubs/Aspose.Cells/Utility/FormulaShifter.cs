// Part of the replacement of a paid spreadsheet library: moves the relative references of a formula, which the file
// format needs for shared formulas (one formula stored once for a block of cells).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Cells.Utility
{
    /// <summary>
    /// Moves a formula's relative references by a number of rows and columns, as copying the formula there would.
    /// String literals, quoted sheet names and structured references stay as they are; absolute ($) parts don't move.
    /// </summary>
    public static class FormulaShifter
    {
        // A cell (B$2), a whole-column range (A:$C) or a whole-row range (3:$5), not inside a longer name.
        private static readonly Regex Reference = new(
            @"(?<![A-Za-z0-9_.\\])(?:(?<c1>\$?[A-Za-z]{1,3}):(?<c2>\$?[A-Za-z]{1,3})(?![A-Za-z0-9_(])|(?<r1>\$?\d+):(?<r2>\$?\d+)(?![A-Za-z0-9_.(])|(?<cc>\$?)(?<col>[A-Za-z]{1,3})(?<rr>\$?)(?<row>\d+)(?![A-Za-z0-9_.(!]))",
            RegexOptions.Compiled);

        public static string Shift(string formula, int rows, int columns)
        {
            if (rows == 0 && columns == 0)
            {
                return formula;
            }

            var result = new StringBuilder();
            var plain = new StringBuilder();
            for (var i = 0; i < formula.Length; i++)
            {
                var c = formula[i];
                if (c == '"' || c == '\'')
                {
                    result.Append(ShiftPlain(plain.ToString(), rows, columns));
                    plain.Clear();
                    var end = i + 1;
                    while (end < formula.Length)
                    {
                        if (formula[end] == c)
                        {
                            if (end + 1 < formula.Length && formula[end + 1] == c)
                            {
                                end += 2;
                                continue;
                            }
                            break;
                        }
                        end++;
                    }
                    end = Math.Min(end, formula.Length - 1);
                    result.Append(formula, i, end - i + 1);
                    i = end;
                }
                else if (c == '[')
                {
                    // A structured reference (Table1[Column]) names table columns, not cells.
                    result.Append(ShiftPlain(plain.ToString(), rows, columns));
                    plain.Clear();
                    var depth = 0;
                    var end = i;
                    for (; end < formula.Length; end++)
                    {
                        depth += formula[end] == '[' ? 1 : formula[end] == ']' ? -1 : 0;
                        if (depth == 0)
                        {
                            break;
                        }
                    }
                    end = Math.Min(end, formula.Length - 1);
                    result.Append(formula, i, end - i + 1);
                    i = end;
                }
                else
                {
                    plain.Append(c);
                }
            }
            result.Append(ShiftPlain(plain.ToString(), rows, columns));
            return result.ToString();
        }

        private static string ShiftPlain(string text, int rows, int columns)
        {
            return Reference.Replace(text, match =>
            {
                if (match.Groups["c1"].Success)
                {
                    return ShiftColumn(match.Groups["c1"].Value, columns) + ":" + ShiftColumn(match.Groups["c2"].Value, columns);
                }
                if (match.Groups["r1"].Success)
                {
                    return ShiftRow(match.Groups["r1"].Value, rows) + ":" + ShiftRow(match.Groups["r2"].Value, rows);
                }
                var column = match.Groups["col"].Value;
                if (CellsHelper.ColumnNameToIndex(column) > Cells.MaxColumnIndex)
                {
                    return match.Value;
                }
                return ShiftColumn(match.Groups["cc"].Value + column, columns) + ShiftRow(match.Groups["rr"].Value + match.Groups["row"].Value, rows);
            });
        }

        private static string ShiftColumn(string column, int by)
        {
            if (column.StartsWith('$'))
            {
                return column;
            }
            return CellsHelper.ColumnIndexToName(CellsHelper.ColumnNameToIndex(column) + by);
        }

        private static string ShiftRow(string row, int by)
        {
            if (row.StartsWith('$'))
            {
                return row;
            }
            return (int.Parse(row, CultureInfo.InvariantCulture) + by).ToString(CultureInfo.InvariantCulture);
        }
    }
}
