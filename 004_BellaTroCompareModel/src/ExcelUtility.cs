using System.Text;
using System.Text.RegularExpressions;

namespace BellaTro.Compare.Model;

/// <summary>
/// Turns 0-based row and column indices, as the spreadsheet library uses them, into the names a
/// worksheet shows and back: row 0 is "1", column 0 is "A", and (2, 1) is "B3".
/// </summary>
public static class ExcelUtility
{
    private static readonly Regex LocationRegex = new(@"^(?:.*!)?\$?([A-Za-z]{1,3})\$?(\d+)$", RegexOptions.Compiled);

    /// <summary>
    /// Column 0 gives "A", 25 gives "Z" and 26 gives "AA".
    /// </summary>
    public static string GetColumnName(int column)
    {
        var name = new StringBuilder();
        for (var number = column + 1; number > 0; number = (number - 1) / 26)
        {
            name.Insert(0, (char)('A' + (number - 1) % 26));
        }
        return name.ToString();
    }

    /// <summary>
    /// The reverse of GetColumnName: "A" gives 0 and "AF" gives 31; case and a leading '$' are
    /// ignored.
    /// </summary>
    public static int GetColumnIndex(string columnName)
    {
        var number = 0;
        foreach (var c in columnName.TrimStart('$').ToUpperInvariant())
        {
            number = number * 26 + (c - 'A' + 1);
        }
        return number - 1;
    }

    /// <summary>
    /// Row 0 gives "1".
    /// </summary>
    public static string GetRowName(int row)
    {
        return (row + 1).ToString();
    }

    /// <summary>
    /// The reverse of GetRowName: "12" gives 11.
    /// </summary>
    public static int GetRowIndex(string rowName)
    {
        return int.Parse(rowName.TrimStart('$')) - 1;
    }

    /// <summary>
    /// Row 2 and column 1 give "B3".
    /// </summary>
    public static string GetLocation(int row, int column)
    {
        return GetColumnName(column) + GetRowName(row);
    }

    /// <summary>
    /// The cell name preceded by the worksheet, quoted when the sheet name needs it, such as
    /// Sheet1!B3 or 'My Sheet'!B3; a null worksheet gives the cell name alone.
    /// </summary>
    public static string GetLocation(string worksheet, int row, int column)
    {
        var location = GetLocation(row, column);
        if (worksheet == null)
        {
            return location;
        }
        return (Regex.IsMatch(worksheet, @"^[\p{L}_][\p{L}\p{N}_.]*$") ? worksheet : "'" + worksheet.Replace("'", "''") + "'") + "!" + location;
    }

    /// <summary>
    /// Parses a cell name such as "BC12", "$B$3" or "Sheet1!B3" into 0-based row and column.
    /// </summary>
    public static void LocationToRowColumn(string location, out int row, out int column)
    {
        var match = LocationRegex.Match(location);
        if (!match.Success)
        {
            throw new ArgumentException($"'{location}' is not a cell location.", nameof(location));
        }
        column = GetColumnIndex(match.Groups[1].Value);
        row = GetRowIndex(match.Groups[2].Value);
    }
}
