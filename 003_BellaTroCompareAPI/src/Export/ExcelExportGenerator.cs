/*
 * Turns a cached comparison entry into an Aspose.Cells workbook with two sheets: a summary of
 * every difference and a detail row for each change. Generate creates the workbook, then the
 * summary sheet, then the details sheet. That order matters because the summary pass assigns each
 * difference its Id and builds hyperlinks to detail rows it has not written yet, and the details
 * pass sorts by those Ids. _worksheet and _row act as a shared cursor: each sheet builder resets
 * them, and each helper writes at _row and moves it down. Save needs Generate to have run first,
 * because _workbook is only set there.
 */
using Aspose.Cells;
using Aspose.Cells.Tables;

using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace BellaTro.Compare.API.Export
{
    public class ExcelExportGenerator
    {
        /// <summary>
        /// Source data, taken from the cache entry in the constructor and only read afterwards.
        /// </summary>
        private readonly ComparisonResult _result;
        private readonly WorkbookDetails _workbook1;
        private readonly WorkbookDetails _workbook2;

        /// <summary>
        /// Cursor state that the Generate pass builds up; _worksheet points at the sheet being
        /// filled and _row is the next zero-based row to write.
        /// </summary>
        private Workbook _workbook;
        private Worksheet _worksheet;
        private int _row;

        public ExcelExportGenerator(CompareCacheEntry entry)
        {
            _result = entry.Result;
            _workbook1 = entry.Workbook1;
            _workbook2 = entry.Workbook2;
        }

        public Workbook Generate()
        {
            InitializeWorkbook();

            GenerateSummary();

            GenerateDetails();

            // The summary sheet is added first, after the default sheet was cleared, so index 0
            // makes the file open on the summary.
            _workbook.Worksheets.ActiveSheetIndex = 0;

            return _workbook;
        }

        private void InitializeWorkbook()
        {
            _workbook = new Workbook();
            // Removes the sheet a new Workbook starts with, so the first sheet added here becomes
            // index 0.
            _workbook.Worksheets.Clear();

            var defaultStyle = _workbook.CreateStyle();
            defaultStyle.Font.Name = "Calibri";
            defaultStyle.Font.Size = 11;
            _workbook.DefaultStyle = defaultStyle;
        }

        public void Save(string path)
        {
            _workbook.Save(path);
        }

        #region Summary
        private void GenerateSummary()
        {
            _worksheet = _workbook.Worksheets.Add(ExcelExportConstants.WorksheetNameSummary);
            // Row 0 stays empty as a top margin, so the logo and title start on row 1.
            _row = 1;

            _worksheet.Cells.Columns[0].Width = 5.0; // Number width
            _worksheet.Cells.Columns[1].Width = 9.0; // Type width
            _worksheet.Cells.Columns[2].Width = 25.0; // Category width
            _worksheet.Cells.Columns[3].Width = 25.0; // Location width
            _worksheet.Cells.Columns[4].Width = 50.0; // Difference width
            _worksheet.Cells.Columns[5].Width = 10.0; // Details width

            AddHeader();

            AddFileInfo(_workbook1, "Version 1");
            AddFileInfo(_workbook2, "Version 2");

            AddStatistics();

            // The table range is known only after the rows are written, so the bounds come back as
            // out parameters.
            AddDifferenceTable(out var tableStartRow, out var tableEndRow);
            var table = SetTable(
                "TableSummary",
                startRow: tableStartRow, startColumn: 0,
                endRow: tableEndRow, endColumn: 5);
            // The totals row sits below the table; column 4 counts difference rows and column 5
            // sums their change counts.
            table.ShowTotals = true; // Show totals (not automatic)
            table.ListColumns[4].TotalsCalculation = TotalsCalculation.Count;  // Set count for number of differences
            table.ListColumns[5].TotalsCalculation = TotalsCalculation.Sum; // Set sum for number of changes

            // Starts one row below the header so the icon rule covers only the numeric Type
            // values.
            SetConditionalFormatting(
                startRow: tableStartRow + 1, startColumn: 1,
                endRow: tableEndRow, endColumn: 1);

            // With the layout above the table header lands on zero-based row 20 (header 1–3, two
            // file blocks 4–9 and 10–15, statistics 16–19), so row 21 repeats on each printed
            // page.
            SetPrintSettings(PaperSizeType.PaperA3, PageOrientationType.Portrait, repeatTitleRows: tableStartRow);

            _worksheet.IsGridlinesVisible = false;
        }

        private void AddHeader()
        {
            var styleHeader1 = _workbook.CreateStyle();
            styleHeader1.Font.Color = ExcelExportConstants.ColorGreen;
            styleHeader1.Font.IsBold = true;
            styleHeader1.Font.Size = 12;

            var styleHeader2 = _workbook.CreateStyle();
            styleHeader2.Font.Color = ExcelExportConstants.ColorGray;
            styleHeader2.Custom = ExcelExportConstants.NumberFormatDate;
            styleHeader2.HorizontalAlignment = TextAlignmentType.Right;

            var stream = FileHelper.GetEmbeddedFile(ExcelExportConstants.ImagePathLogo);
            // Places the embedded logo at the current row in column 1, scaled by 25 in both
            // directions; the title goes in column 3 on the same row.
            _worksheet.Pictures.Add(_row, 1, stream, 25, 25);
            _worksheet.Cells[_row, 3].Value = "Comparison Result".ToUpper();
            _worksheet.Cells[_row, 3].SetStyle(styleHeader1);
            _row++;
            // Stamped with the export time, not a time from either workbook, and shown through the
            // date number format.
            _worksheet.Cells[_row, 3].Value = DateTime.Now;
            _worksheet.Cells[_row, 3].SetStyle(styleHeader2);
            // Skips one blank row after the date line.
            _row += 2;
        }

        private void AddFileInfo(WorkbookDetails workbook, string label)
        {
            var styleHeader = _workbook.CreateStyle();
            styleHeader.Font.Color = ExcelExportConstants.ColorOrange;
            styleHeader.Font.Size = 12;
            var styleDateTime = _workbook.CreateStyle();
            styleDateTime.Custom = ExcelExportConstants.NumberFormatDate;
            var styleBold = _workbook.CreateStyle();
            styleBold.Font.IsBold = true;
            var styleHorAlign = _workbook.CreateStyle();
            styleHorAlign.HorizontalAlignment = TextAlignmentType.Right;

            var firstRow = _row;

            _worksheet.Cells[_row, 1].Value = label;
            _worksheet.Cells[_row, 3].Value = workbook.FileName;
            _worksheet.Cells[_row, 3].SetStyle(styleHeader);
            _row++;
            _worksheet.Cells[_row, 1].Value = "File size";
            _worksheet.Cells[_row, 3].Value = workbook.FileSize;
            _row++;
            _worksheet.Cells[_row, 1].Value = "Last modified";
            // The cast to object lets a missing date fall back to text; the date format set on the
            // next line has no effect on the text.
            _worksheet.Cells[_row, 3].Value = workbook.LastModified ?? (object)"Unknown";
            _worksheet.Cells[_row, 3].SetStyle(styleDateTime);
            _row++;
            _worksheet.Cells[_row, 1].Value = "Last modified by";
            _worksheet.Cells[_row, 3].Value = workbook.LastModifiedBy;
            _row++;
            _worksheet.Cells[_row, 1].Value = "Number of worksheets";
            _worksheet.Cells[_row, 3].Value = workbook.WorksheetCount;
            _row++;

            var lastRow = _row - 1;
            // Each block spans five rows, so firstRow..lastRow is five rows for both label column
            // 1 and value column 3.
            var range1 = _worksheet.CellRange(firstRow, 1, lastRow, 1);
            var range3 = _worksheet.CellRange(firstRow, 3, lastRow, 3);
            // The StyleFlag limits ApplyStyle to the flagged property, so the header font and date
            // format already set in column 3 survive the right alignment.
            range1.ApplyStyle(styleBold, new StyleFlag { FontBold = true });
            range3.ApplyStyle(styleHorAlign, new StyleFlag { HorizontalAlignment = true });

            // One blank row separates this block from the next.
            _row++;
        }

        private void AddStatistics()
        {
            var styleHeader = _workbook.CreateStyle();
            styleHeader.Font.Color = ExcelExportConstants.ColorGreen;
            styleHeader.Font.IsBold = true;
            var styleHorAlign = _workbook.CreateStyle();
            styleHorAlign.HorizontalAlignment = TextAlignmentType.Right;

            var firstRow = _row;

            _worksheet.Cells[_row, 1].Value = "Total differences";
            _worksheet.Cells[_row, 3].Value = _result.TotalDifferences;
            _row++;
            _worksheet.Cells[_row, 1].Value = "Total details";
            _worksheet.Cells[_row, 3].Value = _result.TotalChanges;
            _row++;

            var lastRow = _row - 1;
            var range1 = _worksheet.CellRange(firstRow, 1, lastRow, 1);
            var range3 = _worksheet.CellRange(firstRow, 3, lastRow, 3);
            range1.SetStyle(styleHeader);
            range3.SetStyle(styleHorAlign);

            // Leaves two blank rows before the difference table.
            _row += 2;
        }

        private void AddDifferenceTable(out int startRow, out int endRow)
        {
            var styleHyperlink = _workbook.CreateBuiltinStyle(BuiltinStyleType.Hyperlink);
            styleHyperlink.Font.Color = ExcelExportConstants.ColorHyperlink;

            // startRow is the header row; the caller uses it as the table's first row and as the
            // print title row.
            startRow = _row;

            // Header
            _worksheet.Cells[_row, 0].Value = "ID";
            _worksheet.Cells[_row, 1].Value = "Type";
            _worksheet.Cells[_row, 2].Value = "Category";
            _worksheet.Cells[_row, 3].Value = "Location";
            _worksheet.Cells[_row, 4].Value = "Difference";
            _worksheet.Cells[_row, 5].Value = "Details";
            _row++;

            // With no differences a single blank row is kept, so the table range still covers a
            // header and one data row.
            if (_result.TotalDifferences > 0)
            {
                var id = 1;
                var detailId = 1;
                // Ids run on across groups, so if the first group holds two differences the next
                // group starts at 3.
                foreach (var (worksheetName, differences) in CollectAllDifferences())
                {
                    // Within a group, rows are sorted by the numeric Action value.
                    foreach (var difference in differences.OrderBy(x => x.Action))
                    {
                        // The Id is written back onto the difference object because AddChangeTable
                        // later sorts by it to lay out the detail rows in the same order.
                        difference.Id = id;

                        _worksheet.Cells[_row, 0].Value = difference.Id;
                        // Stored as a number so the icon-set rule can act on it.
                        _worksheet.Cells[_row, 1].Value = (int)difference.Action;
                        _worksheet.Cells[_row, 2].Value = difference.GetCategoryLabel();
                        _worksheet.Cells[_row, 3].Value = worksheetName;
                        _worksheet.Cells[_row, 4].Value = difference.Text;
                        _worksheet.Cells[_row, 5].Value = difference.Changes.Count;
                        // detailId tracks the zero-based row on the details sheet, whose header is
                        // row 0. A first difference with 3 changes gets rows 1–3 (A2:H4), and a
                        // next one with 2 changes gets rows 4–5 (A5:H6).
                        var firstDetailRow = detailId;
                        detailId += difference.Changes.Count;
                        var lastDetailRow = detailId - 1;

                        var detailsCellName1 = CellsHelper.CellIndexToName(firstDetailRow, 0);
                        var detailsCellName2 = CellsHelper.CellIndexToName(lastDetailRow, 7);
                        // The sheet name is quoted so names with spaces resolve in the link
                        // reference.
                        var cellLink = $"'{ExcelExportConstants.WorksheetNameDetails}'!{detailsCellName1}:{detailsCellName2}";
                        _worksheet.Hyperlinks.Add(_row, 5, 1, 1, cellLink);
                        _worksheet.Cells[_row, 5].SetStyle(styleHyperlink);

                        id++;
                        _row++;
                    }
                }
            }
            else
            {
                _row++;
            }

            endRow = _row - 1;
        }

        /// <summary>
        /// Returns name/list pairs: the workbook-level differences under the label "Workbook" come
        /// first, then worksheet, VBA module and query differences, each keyed by its own name. The
        /// key fills the Location column.
        /// </summary>
        private IEnumerable<(string worksheetName, List<ExcelDifference> differences)> CollectAllDifferences()
        {
            // TotalDifferences only sets the starting list capacity; the list holds one entry per
            // group.
            var differences = new List<(string, List<ExcelDifference>)>(_result.TotalDifferences);

            differences.Add(("Workbook", _result.WorkbookDifferences));
            differences.AddRange(_result.WorksheetDifferences.Select(x => (x.Key, x.Value)));
            differences.AddRange(_result.VbaModuleDifferences.Select(x => (x.Key, x.Value)));
            differences.AddRange(_result.QueryDifferences.Select(x => (x.Key, x.Value)));

            return differences;
        }
        #endregion

        #region Details
        private void GenerateDetails()
        {
            _worksheet = _workbook.Worksheets.Add(ExcelExportConstants.WorksheetNameDetails);
            // The details table starts at row 0, which the summary hyperlinks rely on when they
            // count detail rows from 1.
            _row = 0;

            _worksheet.Cells.Columns[0].Width = 5.0; // Number width
            _worksheet.Cells.Columns[1].Width = 9.0; // Type width
            _worksheet.Cells.Columns[2].Width = 15.0; // Category width
            _worksheet.Cells.Columns[3].Width = 30.0; // Change width
            _worksheet.Cells.Columns[4].Width = 25.0; // Location width
            _worksheet.Cells.Columns[5].Width = 15.0; // Place width
            _worksheet.Cells.Columns[6].Width = 50.0; // Value 1 width
            _worksheet.Cells.Columns[7].Width = 50.0; // Value 2 width

            // Must run after the summary, since it reads the Ids that AddDifferenceTable assigned.
            AddChangeTable(out var tableStartRow, out var tableEndRow);
            SetTable(
                "TableDetails",
                startRow: tableStartRow, startColumn: 0,
                endRow: tableEndRow, endColumn: 7);

            SetConditionalFormatting(
                startRow: tableStartRow + 1, startColumn: 1,
                endRow: tableEndRow, endColumn: 1);

            SetPrintSettings(PaperSizeType.PaperA3, PageOrientationType.Landscape, repeatTitleRows: tableStartRow);
        }

        private void AddChangeTable(out int startRow, out int endRow)
        {
            startRow = _row;

            // Header
            _worksheet.Cells[_row, 0].Value = "ID";
            _worksheet.Cells[_row, 1].Value = "Type";
            _worksheet.Cells[_row, 2].Value = "Category";
            _worksheet.Cells[_row, 3].Value = "Change";
            _worksheet.Cells[_row, 4].Value = "Location";
            _worksheet.Cells[_row, 5].Value = "Place";
            _worksheet.Cells[_row, 6].Value = "Value 1";
            _worksheet.Cells[_row, 7].Value = "Value 2";
            _row++;

            if (_result.TotalChanges > 0)
            {
                // Sorting by Id and then emitting each change in list order gives the same row
                // sequence the summary used to compute its hyperlink targets.
                foreach (var difference in _result.AllDifferences.OrderBy(x => x.Id))
                {
                    foreach (var change in difference.Changes)
                    {
                        // Each change row repeats the Id of its parent difference, linking the
                        // detail back to its summary row.
                        _worksheet.Cells[_row, 0].Value = difference.Id;
                        _worksheet.Cells[_row, 1].Value = (int)change.Action;
                        _worksheet.Cells[_row, 2].Value = change.GetCategoryLabel();
                        _worksheet.Cells[_row, 3].Value = change.Text;
                        _worksheet.Cells[_row, 4].Value = change.GetLocationLabel();
                        _worksheet.Cells[_row, 5].Value = change.GetLocationDetailLabel();
                        _worksheet.Cells[_row, 6].Value = change.Value1;
                        _worksheet.Cells[_row, 7].Value = change.Value2;

                        // Changes that carry source number formats get them as custom formats, so
                        // Value 1 and Value 2 display as formatted values; a null format keeps the
                        // workbook default style.
                        if (change is IFormattedValueChange formatted)
                        {
                            // Try to set the correct number format
                            if (formatted.NumberFormat1 is not null)
                            {
                                var style1 = _workbook.CreateStyle();
                                style1.Custom = formatted.NumberFormat1;
                                _worksheet.Cells[_row, 6].SetStyle(style1);
                            }

                            if (formatted.NumberFormat2 is not null)
                            {
                                var style2 = _workbook.CreateStyle();
                                style2.Custom = formatted.NumberFormat2;
                                _worksheet.Cells[_row, 7].SetStyle(style2);
                            }
                        }

                        _row++;
                    }
                }
            }
            else
            {
                // Keeps one empty data row when there are no changes, as in the summary table.
                _row++;
            }

            endRow = _row - 1;
        }
        #endregion

        #region Helpers
        private ListObject SetTable(string name, int startRow, int startColumn, int endRow, int endColumn)
        {
            // The last argument makes the first row of the range the table header.
            var listObjectIndex = _worksheet.ListObjects.Add(startRow, startColumn,
                endRow, endColumn, true);
            // Add returns an index, so the table object is looked up through the collection.
            var table = _worksheet.ListObjects[listObjectIndex];
            table.DisplayName = name;
            table.ShowHeaderRow = true;
            table.ShowTableStyleRowStripes = false;
            table.ShowTableStyleFirstColumn = true;
            table.TableStyleType = TableStyleType.TableStyleMedium10;
            return table;
        }

        private void SetConditionalFormatting(int startRow, int startColumn, int endRow, int endColumn)
        {
            // Add formatting for type
            var formatConditions = _worksheet.ConditionalFormattings[_worksheet.ConditionalFormattings.Add()];
            formatConditions.AddArea(CellArea.CreateCellArea(startRow, startColumn, endRow, endColumn));
            var conditionIndex = formatConditions.AddCondition(FormatConditionType.IconSet);
            var condition = formatConditions[conditionIndex];
            // Thresholds 0, 1 and 2 split the integer Type values into three traffic-light icons;
            // Reverse swaps the icon order and ShowValue false hides the number so only the icon
            // shows.
            condition.IconSet.Type = IconSetType.TrafficLights3;
            condition.IconSet.Reverse = true;
            condition.IconSet.ShowValue = false;
            condition.IconSet.Cfvos[0].Type = FormatConditionValueType.Number;
            condition.IconSet.Cfvos[0].Value = 0;
            condition.IconSet.Cfvos[1].Type = FormatConditionValueType.Number;
            condition.IconSet.Cfvos[1].Value = 1;
            condition.IconSet.Cfvos[2].Type = FormatConditionValueType.Number;
            condition.IconSet.Cfvos[2].Value = 2;

            // Center horizontal alignment
            var centerStyle = _workbook.CreateStyle();
            centerStyle.HorizontalAlignment = TextAlignmentType.Center;
            var range = _worksheet.CellRange(startRow, startColumn, endRow, endColumn);
            // Centers the icons in the Type column.
            range.SetStyle(centerStyle);
        }

        private void SetPrintSettings(PaperSizeType paperSize, PageOrientationType orientation, int? repeatTitleRows = null)
        {
            _worksheet.PageSetup.PaperSize = paperSize;
            _worksheet.PageSetup.Orientation = orientation;
            // One page wide with 0 pages tall lets the height run over as many pages as needed.
            _worksheet.PageSetup.FitToPagesWide = 1;
            _worksheet.PageSetup.FitToPagesTall = 0;
            _worksheet.PageSetup.LeftMargin = 1.0;
            _worksheet.PageSetup.RightMargin = 1.0;
            _worksheet.PageSetup.TopMargin = 1.0;
            _worksheet.PageSetup.BottomMargin = 1.0;
            if (repeatTitleRows is not null)
            {
                // repeatTitleRows is zero-based while Excel rows start at 1; a header at index 20
                // becomes "$21:$21", and the details header at index 0 becomes "$1:$1".
                _worksheet.PageSetup.PrintTitleRows = $"${repeatTitleRows.Value + 1}:${repeatTitleRows.Value + 1}";
            }
        }
        #endregion
    }
}
