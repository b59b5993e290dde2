// Part of the replacement of a paid spreadsheet library: number format codes (the file format's built-in formats)
// and the formatting of a value as the spreadsheet shows it, handing on to ExcelNumberFormat.
using System.Collections.Concurrent;
using System.Globalization;
using ExcelNumberFormat;

namespace Aspose.Cells
{
    internal static class NumberFormatter
    {
        private static readonly ConcurrentDictionary<string, NumberFormat> Formats = new();

        /// <summary>
        /// The codes of the built-in number formats that do not depend on the locale (ECMA-376 part 1, 18.8.30).
        /// </summary>
        private static readonly Dictionary<int, string> BuiltIn = new()
        {
            [1] = "0",
            [2] = "0.00",
            [3] = "#,##0",
            [4] = "#,##0.00",
            [9] = "0%",
            [10] = "0.00%",
            [11] = "0.00E+00",
            [12] = "# ?/?",
            [13] = "# ??/??",
            [14] = "mm-dd-yy",
            [15] = "d-mmm-yy",
            [16] = "d-mmm",
            [17] = "mmm-yy",
            [18] = "h:mm AM/PM",
            [19] = "h:mm:ss AM/PM",
            [20] = "h:mm",
            [21] = "h:mm:ss",
            [22] = "m/d/yy h:mm",
            [37] = "#,##0 ;(#,##0)",
            [38] = "#,##0 ;[Red](#,##0)",
            [39] = "#,##0.00;(#,##0.00)",
            [40] = "#,##0.00;[Red](#,##0.00)",
            [45] = "mm:ss",
            [46] = "[h]:mm:ss",
            [47] = "mmss.0",
            [48] = "##0.0E+0",
            [49] = "@"
        };

        /// <summary>
        /// The code of a built-in format id, or null for General and for the ids whose code depends on the locale.
        /// </summary>
        internal static string BuiltInCode(int id) => BuiltIn.TryGetValue(id, out var code) ? code : null;

        internal static bool IsDateFormat(string code)
        {
            var format = Get(code);
            return format is { IsValid: true, IsDateTimeFormat: true } && !format.IsTimeSpanFormat;
        }

        internal static string Format(object value, string code, bool date1904)
        {
            switch (value)
            {
                case null:
                    return "";
                case string text:
                    return text;
                case bool flag:
                    return flag ? "TRUE" : "FALSE";
            }

            var format = Get(code ?? "General");
            if (format is { IsValid: true })
            {
                try
                {
                    return format.Format(value, CultureInfo.InvariantCulture, date1904);
                }
                catch (Exception)
                {
                    // A code that the formatter can't apply falls back to the plain value below.
                }
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static NumberFormat Get(string code) => Formats.GetOrAdd(code, x => new NumberFormat(x));
    }
}
