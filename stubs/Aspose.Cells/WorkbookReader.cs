// Part of the replacement of a paid spreadsheet library: loads a workbook (.xlsx/.xlsm) into the in-memory objects,
// handing on to DocumentFormat.OpenXml for the package and its parts. Sheet data is read element by element.
using System.Globalization;
using Aspose.Cells.ExternalConnections;
using Aspose.Cells.Utility;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OxCell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using OxRow = DocumentFormat.OpenXml.Spreadsheet.Row;
using OxColumn = DocumentFormat.OpenXml.Spreadsheet.Column;

namespace Aspose.Cells
{
    /// <summary>
    /// Loads an Open XML workbook into the in-memory Workbook in a fixed order. Workbook settings
    /// and package properties come first, then the shared-string table and the cell formats (one
    /// Style per cellXfs entry, found by a cell's style index), then each sheet in the order the
    /// workbook lists them, and then defined names, the Power Query mashup, the connections and the
    /// VBA project. Connections must come after the mashup, because each one finds its query by the
    /// Location in its connection string. Sheets loaded before are cleared first. Sheet parts and
    /// shared strings are streamed through OpenXmlReader; a row without an index follows the
    /// previous row, and a cell without a reference follows the previous cell. A shared formula is
    /// rebuilt by shifting the text of the cell that carries it by the row and column offset. A
    /// number whose format is a date format, and that lies in range, becomes a DateTime in the 1900
    /// or 1904 date system; a cell with no value, formula or style is not stored.
    /// </summary>
    internal static class WorkbookReader
    {
        internal static void Read(Workbook workbook, Stream stream)
        {
            if (!stream.CanSeek)
            {
                var memory = new MemoryStream();
                stream.CopyTo(memory);
                memory.Position = 0;
                stream = memory;
            }

            // Only an Open XML package opens here: SpreadsheetDocument.Open throws for .xls,
            // .xlsb, .csv or .ods input, all of which the Workbook of Aspose.Cells loads.
            using var document = SpreadsheetDocument.Open(stream, false);
            var workbookPart = document.WorkbookPart ?? throw new InvalidDataException("The file holds no workbook.");
            var root = workbookPart.Workbook;

            workbook.Date1904 = root.WorkbookProperties?.Date1904?.Value ?? false;
            ReadSettings(workbook, root);
            ReadProperties(workbook, document);

            var sharedStrings = ReadSharedStrings(workbookPart.SharedStringTablePart);
            var styles = ReadStyles(workbookPart.WorkbookStylesPart);

            workbook.Worksheets.Clear();
            foreach (var sheet in root.Sheets?.Elements<Sheet>() ?? [])
            {
                var worksheet = workbook.Worksheets.Add(sheet.Name?.Value ?? "");
                worksheet.TabId = (int)(sheet.SheetId?.Value ?? 0u);
                worksheet.VisibilityType = sheet.State?.Value == SheetStateValues.VeryHidden ? VisibilityType.VeryHidden
                    : sheet.State?.Value == SheetStateValues.Hidden ? VisibilityType.Hidden
                    : VisibilityType.Visible;
                if (sheet.Id?.Value is { } id && workbookPart.TryGetPartById(id, out var part))
                {
                    ReadSheet(worksheet, part, sharedStrings, styles);
                }
            }
            workbook.Worksheets.ActiveSheetIndex = (int)(root.BookViews?.GetFirstChild<WorkbookView>()?.ActiveTab?.Value ?? 0u);

            ReadDefinedNames(workbook, root);

            workbook.DataMashup = MashupReader.Read(workbookPart.CustomXmlParts);
            ReadConnections(workbook, workbookPart.ConnectionsPart);

            if (workbookPart.VbaProjectPart is { } vbaPart)
            {
                using var vbaStream = vbaPart.GetStream();
                VbaReader.Read(vbaStream, workbook.VbaProject.Modules);
            }
        }

        private static void ReadSettings(Workbook workbook, DocumentFormat.OpenXml.Spreadsheet.Workbook root)
        {
            var protection = root.WorkbookProtection;
            workbook.Settings.IsProtected = protection is not null
                && ((protection.LockStructure?.Value ?? false) || (protection.LockWindows?.Value ?? false));

            var mode = root.CalculationProperties?.CalculationMode?.Value;
            workbook.Settings.FormulaSettings.CalculationMode = mode == CalculateModeValues.Manual ? CalcModeType.Manual
                : mode == CalculateModeValues.AutoNoTable ? CalcModeType.AutomaticExceptTable
                : CalcModeType.Automatic;
        }

        private static void ReadProperties(Workbook workbook, SpreadsheetDocument document)
        {
            var properties = document.PackageProperties;
            workbook.BuiltInDocumentProperties.LastSavedBy = properties.LastModifiedBy;
            workbook.BuiltInDocumentProperties.LastSavedTime = properties.Modified ?? DateTime.MinValue;
        }

        private static List<string> ReadSharedStrings(SharedStringTablePart part)
        {
            var strings = new List<string>();
            if (part is null)
            {
                return strings;
            }
            using var reader = OpenXmlReader.Create(part);
            while (reader.Read())
            {
                if (reader.ElementType == typeof(SharedStringItem) && reader.IsStartElement)
                {
                    strings.Add(ItemText((SharedStringItem)reader.LoadCurrentElement()));
                }
            }
            return strings;
        }

        /// <summary>
        /// The text of a shared or inline string: its plain text, or its rich-text runs joined; phonetic hints are left
        /// out.
        /// </summary>
        private static string ItemText(OpenXmlElement item)
        {
            if (item.GetFirstChild<Text>() is { } text)
            {
                return text.Text;
            }
            return string.Concat(item.Elements<Run>().Select(x => x.Text?.Text ?? ""));
        }

        private static List<Style> ReadStyles(WorkbookStylesPart part)
        {
            var styles = new List<Style>();
            var stylesheet = part?.Stylesheet;
            if (stylesheet is null)
            {
                return styles;
            }
            var codes = stylesheet.NumberingFormats?.Elements<NumberingFormat>()
                .Where(x => x.NumberFormatId is not null)
                .GroupBy(x => x.NumberFormatId!.Value)
                .ToDictionary(x => (int)x.Key, x => x.First().FormatCode?.Value) ?? new Dictionary<int, string>();
            foreach (var format in stylesheet.CellFormats?.Elements<CellFormat>() ?? [])
            {
                var id = (int)(format.NumberFormatId?.Value ?? 0u);
                var style = new Style
                {
                    Number = id,
                    Custom = codes.TryGetValue(id, out var code) ? code : NumberFormatter.BuiltInCode(id)
                };
                if (string.Equals(style.Custom, "General", StringComparison.OrdinalIgnoreCase))
                {
                    style.Custom = null;
                }
                styles.Add(style);
            }
            return styles;
        }

        private static void ReadSheet(Worksheet worksheet, OpenXmlPart part, List<string> sharedStrings, List<Style> styles)
        {
            var sharedFormulas = new Dictionary<uint, (int Row, int Column, string Formula)>();
            var rowIndex = -1;
            using var reader = OpenXmlReader.Create(part);
            while (reader.Read())
            {
                if (!reader.IsStartElement)
                {
                    continue;
                }
                var type = reader.ElementType;
                if (type == typeof(DocumentFormat.OpenXml.Spreadsheet.Worksheet))
                {
                    // The revision id (xr:uid) names the sheet across renames.
                    worksheet.UniqueId = reader.Attributes.FirstOrDefault(x => x.LocalName == "uid").Value;
                }
                else if (type == typeof(OxRow))
                {
                    var row = (OxRow)reader.LoadCurrentElement();
                    rowIndex = row.RowIndex?.Value is { } r ? (int)r - 1 : rowIndex + 1;
                    if (row.Hidden?.Value == true)
                    {
                        worksheet.Cells.Rows.Add(new Row(rowIndex, true));
                    }
                    ReadRow(worksheet, row, rowIndex, sharedStrings, styles, sharedFormulas);
                }
                else if (type == typeof(OxColumn))
                {
                    var column = (OxColumn)reader.LoadCurrentElement();
                    if (column.Min?.Value is { } min && column.Max?.Value is { } max)
                    {
                        worksheet.Cells.Columns.AddSpan((int)min - 1, (int)max - 1, column.Width?.Value ?? 0, column.Hidden?.Value ?? false);
                    }
                }
                else if (type == typeof(SheetProperties))
                {
                    // The code name ties the sheet to its document module in the VBA project.
                    worksheet.CodeName = ((SheetProperties)reader.LoadCurrentElement()).CodeName?.Value;
                }
                else if (type == typeof(SheetProtection))
                {
                    var protection = (SheetProtection)reader.LoadCurrentElement();
                    worksheet.IsProtected = protection.Sheet?.Value ?? false;
                }
                else if (type == typeof(SheetView))
                {
                    var view = (SheetView)reader.LoadCurrentElement();
                    worksheet.IsGridlinesVisible = view.ShowGridLines?.Value ?? true;
                }
            }
        }

        private static void ReadRow(Worksheet worksheet, OxRow row, int rowIndex, List<string> sharedStrings, List<Style> styles,
            Dictionary<uint, (int Row, int Column, string Formula)> sharedFormulas)
        {
            var columnIndex = -1;
            foreach (var element in row.Elements<OxCell>())
            {
                if (element.CellReference?.Value is { } reference)
                {
                    CellsHelper.CellNameToIndex(reference, out _, out columnIndex);
                }
                else
                {
                    columnIndex++;
                }

                var style = element.StyleIndex?.Value is { } s && s < styles.Count ? styles[(int)s] : null;
                var formula = ReadFormula(element.CellFormula, rowIndex, columnIndex, sharedFormulas);
                var value = ReadValue(element, style, sharedStrings, worksheet.Workbook.Date1904);
                if (value is null && formula is null && style is null)
                {
                    continue;
                }
                var cell = new Cell(worksheet.Cells, rowIndex, columnIndex);
                cell.Load(value, formula, style);
                worksheet.Cells.Store(cell);
            }
        }

        private static string ReadFormula(CellFormula element, int row, int column, Dictionary<uint, (int Row, int Column, string Formula)> sharedFormulas)
        {
            if (element is null)
            {
                return null;
            }
            var text = element.Text;
            if (element.FormulaType?.Value == CellFormulaValues.Shared && element.SharedIndex?.Value is { } index)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    sharedFormulas[index] = (row, column, text);
                }
                else if (sharedFormulas.TryGetValue(index, out var master))
                {
                    text = FormulaShifter.Shift(master.Formula, row - master.Row, column - master.Column);
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // Functions newer than the file format carry a prefix in the file that the spreadsheet never shows.
            return "=" + text.Replace("_xlfn._xlws.", "").Replace("_xlfn.", "").Replace("_xlws.", "");
        }

        private static object ReadValue(OxCell element, Style style, List<string> sharedStrings, bool date1904)
        {
            var type = element.DataType?.Value;
            if (type == CellValues.InlineString)
            {
                return element.InlineString is { } inline ? ItemText(inline) : null;
            }
            var raw = element.CellValue?.Text;
            if (raw is null)
            {
                return null;
            }
            if (type == CellValues.SharedString)
            {
                return int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index) && index >= 0 && index < sharedStrings.Count
                    ? sharedStrings[index]
                    : null;
            }
            if (type == CellValues.String || type == CellValues.Error)
            {
                return raw;
            }
            if (type == CellValues.Boolean)
            {
                return raw == "1" || string.Equals(raw, "true", StringComparison.OrdinalIgnoreCase);
            }
            if (type == CellValues.Date)
            {
                return DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) ? date : raw;
            }
            if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return raw;
            }
            if (style?.Custom is { } code && NumberFormatter.IsDateFormat(code) && number >= 0 && number < 2958466)
            {
                return date1904 ? new DateTime(1904, 1, 1).AddDays(number) : DateTime.FromOADate(number);
            }
            return number;
        }

        private static void ReadDefinedNames(Workbook workbook, DocumentFormat.OpenXml.Spreadsheet.Workbook root)
        {
            foreach (var name in root.DefinedNames?.Elements<DefinedName>() ?? [])
            {
                var sheetIndex = name.LocalSheetId?.Value is { } local ? (int)local + 1 : 0;
                workbook.Worksheets.Names.Add(new Name(name.Name?.Value, "=" + name.Text, sheetIndex, !(name.Hidden?.Value ?? false)));
            }
        }

        private static void ReadConnections(Workbook workbook, ConnectionsPart part)
        {
            foreach (var connection in part?.Connections?.Elements<Connection>() ?? [])
            {
                // A Power Query connection names its query in its connection string: "...;Location=Query1;...".
                var location = connection.DatabaseProperties?.Connection?.Value?.Split(';')
                    .Select(x => x.Trim())
                    .FirstOrDefault(x => x.StartsWith("Location=", StringComparison.OrdinalIgnoreCase))?
                    .Substring("Location=".Length).Trim('"');
                var query = location is null ? null : workbook.DataMashup?.PowerQueryFormulas.FirstOrDefault(x => x.Name == location);
                workbook.DataConnections.Add(new ExternalConnection(connection.Name?.Value, query));
            }
        }
    }
}
