// Part of the replacement of a paid spreadsheet library: saves the in-memory workbook as an .xlsx file, handing on to
// ClosedXML (cells, styles, column widths, tables, icon sets, hyperlinks, pictures, page setup).
using Aspose.Cells.Tables;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    internal static class WorkbookWriter
    {
        private const double CentimetresPerInch = 2.54;

        internal static void Save(Workbook workbook, string file)
        {
            using var book = new XLWorkbook();
            if (workbook.DefaultStyle.Font.Name is { } fontName)
            {
                book.Style.Font.FontName = fontName;
            }
            if (workbook.DefaultStyle.Font.Size > 0)
            {
                book.Style.Font.FontSize = workbook.DefaultStyle.Font.Size;
            }

            foreach (var worksheet in workbook.Worksheets)
            {
                WriteSheet(book.AddWorksheet(worksheet.Name), worksheet);
            }
            if (workbook.Worksheets.Count > 0)
            {
                var active = book.Worksheet(Math.Clamp(workbook.Worksheets.ActiveSheetIndex, 0, workbook.Worksheets.Count - 1) + 1);
                foreach (var sheet in book.Worksheets)
                {
                    sheet.TabActive = sheet == active;
                    sheet.TabSelected = sheet == active;
                }
            }

            // Saved through a stream, so the file's extension is the caller's choice.
            using var stream = new FileStream(file, FileMode.Create, FileAccess.Write);
            book.SaveAs(stream);
        }

        private static void WriteSheet(IXLWorksheet sheet, Worksheet worksheet)
        {
            foreach (var column in worksheet.Cells.Columns.Stored)
            {
                if (column.Width > 0)
                {
                    sheet.Column(column.Index + 1).Width = column.Width;
                }
            }

            // Links go first: ClosedXML gives a linked cell its own link style, which the cell's style below then
            // replaces.
            foreach (var (area, address) in worksheet.Hyperlinks.Links)
            {
                var range = sheet.Range(area.StartRow + 1, area.StartColumn + 1, area.EndRow + 1, area.EndColumn + 1);
                foreach (var target in range.Cells())
                {
                    target.SetHyperlink(Uri.TryCreate(address, UriKind.Absolute, out var uri) && !uri.IsFile
                        ? new XLHyperlink(uri)
                        : new XLHyperlink(address));
                }
            }

            foreach (var cell in worksheet.Cells)
            {
                var target = sheet.Cell(cell.Row + 1, cell.Column + 1);
                target.Value = ToCellValue(cell.Value);
                if (cell.StyleOrNull is { } style)
                {
                    WriteStyle(target.Style, style);
                }
            }

            foreach (var table in worksheet.ListObjects)
            {
                WriteTable(sheet, table);
            }

            foreach (var conditions in worksheet.ConditionalFormattings.Items)
            {
                foreach (var area in conditions.Areas)
                {
                    var range = sheet.Range(area.StartRow + 1, area.StartColumn + 1, area.EndRow + 1, area.EndColumn + 1);
                    foreach (var condition in conditions.Conditions.Where(x => x.Type == FormatConditionType.IconSet))
                    {
                        // Each icon-set rule becomes three traffic lights whatever icon set type
                        // the condition holds, and conditions of any other type are not written at
                        // all, while Aspose.Cells saves every conditional format with its own
                        // type.
                        var iconSet = range.AddConditionalFormat().IconSet(XLIconSetStyle.ThreeTrafficLights1,
                            condition.IconSet.Reverse, !condition.IconSet.ShowValue);
                        foreach (var value in condition.IconSet.Cfvos.Values)
                        {
                            iconSet.AddValue(XLCFIconSetOperator.EqualOrGreaterThan, Convert.ToDouble(value.Value ?? 0),
                                value.Type == FormatConditionValueType.Number ? XLCFContentType.Number : XLCFContentType.Percent);
                        }
                    }
                }
            }

            foreach (var (row, column, image, widthScale, heightScale) in worksheet.Pictures.Pictures)
            {
                sheet.AddPicture(new MemoryStream(image))
                    .MoveTo(sheet.Cell(row + 1, column + 1))
                    .ScaleWidth(widthScale / 100.0)
                    .ScaleHeight(heightScale / 100.0);
            }

            var setup = worksheet.PageSetup;
            // Only A3 is kept here: every other paper size, Letter included, is written as A4,
            // whereas Aspose.Cells saves the paper size that was set.
            sheet.PageSetup.PaperSize = setup.PaperSize == PaperSizeType.PaperA3 ? XLPaperSize.A3Paper : XLPaperSize.A4Paper;
            sheet.PageSetup.PageOrientation = setup.Orientation == PageOrientationType.Landscape ? XLPageOrientation.Landscape : XLPageOrientation.Portrait;
            if (setup.FitToPagesWide > 0 || setup.FitToPagesTall > 0)
            {
                sheet.PageSetup.FitToPages(setup.FitToPagesWide, setup.FitToPagesTall);
            }
            sheet.PageSetup.Margins.Left = setup.LeftMargin / CentimetresPerInch;
            sheet.PageSetup.Margins.Right = setup.RightMargin / CentimetresPerInch;
            sheet.PageSetup.Margins.Top = setup.TopMargin / CentimetresPerInch;
            sheet.PageSetup.Margins.Bottom = setup.BottomMargin / CentimetresPerInch;
            if (!string.IsNullOrEmpty(setup.PrintTitleRows))
            {
                var rows = setup.PrintTitleRows.Replace("$", "").Split(':');
                sheet.PageSetup.SetRowsToRepeatAtTop(int.Parse(rows[0]), int.Parse(rows[rows.Length - 1]));
            }
            sheet.ShowGridLines = worksheet.IsGridlinesVisible;
        }

        private static void WriteTable(IXLWorksheet sheet, ListObject table)
        {
            var range = sheet.Range(table.StartRow + 1, table.StartColumn + 1, table.EndRow + 1, table.EndColumn + 1);
            var target = range.CreateTable(table.DisplayName);
            target.ShowHeaderRow = table.ShowHeaderRow;
            target.ShowRowStripes = table.ShowTableStyleRowStripes;
            target.EmphasizeFirstColumn = table.ShowTableStyleFirstColumn;
            // Every table style other than TableStyleMedium10 comes out as TableStyleMedium2,
            // unlike Aspose.Cells, which keeps the chosen style.
            target.Theme = table.TableStyleType == TableStyleType.TableStyleMedium10 ? XLTableTheme.TableStyleMedium10 : XLTableTheme.TableStyleMedium2;
            if (table.ShowTotals)
            {
                target.ShowTotalsRow = true;
                for (var i = 0; i < table.ListColumns.Count(); i++)
                {
                    // Totals calculations other than these five, such as standard deviation or
                    // variance, get no function here, though Aspose.Cells keeps them.
                    target.Field(i).TotalsRowFunction = table.ListColumns[i].TotalsCalculation switch
                    {
                        TotalsCalculation.Sum => XLTotalsRowFunction.Sum,
                        TotalsCalculation.Count => XLTotalsRowFunction.Count,
                        TotalsCalculation.Average => XLTotalsRowFunction.Average,
                        TotalsCalculation.Max => XLTotalsRowFunction.Maximum,
                        TotalsCalculation.Min => XLTotalsRowFunction.Minimum,
                        _ => XLTotalsRowFunction.None
                    };
                }
            }
        }

        /// <summary>
        /// Only font name, size, colour, bold, underline, horizontal alignment and number format
        /// are carried over, so fills, borders, italics, vertical alignment and wrapping are
        /// dropped, where Aspose.Cells saves the whole style.
        /// </summary>
        private static void WriteStyle(IXLStyle target, Style style)
        {
            if (style.Font.Name is { } name)
            {
                target.Font.FontName = name;
            }
            if (style.Font.Size > 0)
            {
                target.Font.FontSize = style.Font.Size;
            }
            if (!style.Font.Color.IsEmpty)
            {
                target.Font.FontColor = XLColor.FromColor(style.Font.Color);
            }
            target.Font.Bold = style.Font.IsBold;
            if (style.Font.IsUnderline)
            {
                target.Font.Underline = XLFontUnderlineValues.Single;
            }
            target.Alignment.Horizontal = style.HorizontalAlignment switch
            {
                TextAlignmentType.Left => XLAlignmentHorizontalValues.Left,
                TextAlignmentType.Center => XLAlignmentHorizontalValues.Center,
                TextAlignmentType.Right => XLAlignmentHorizontalValues.Right,
                _ => XLAlignmentHorizontalValues.General
            };
            if (!string.IsNullOrEmpty(style.Custom))
            {
                target.NumberFormat.Format = style.Custom;
            }
            else if (style.Number > 0)
            {
                target.NumberFormat.NumberFormatId = style.Number;
            }
        }

        private static XLCellValue ToCellValue(object value)
        {
            return value switch
            {
                null => Blank.Value,
                string text => text,
                bool flag => flag,
                DateTime date => date,
                TimeSpan time => time,
                double number => number,
                float number => number,
                decimal number => (double)number,
                int number => number,
                long number => number,
                short number => number,
                byte number => number,
                uint number => number,
                ulong number => number,
                Enum item => item.ToString(),
                _ => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)
            };
        }
    }
}
