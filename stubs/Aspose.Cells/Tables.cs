// Replacement of the used surface of a paid spreadsheet library: tables (ListObject and its collections, totals and
// table styles). Held in memory and written by WorkbookWriter through ClosedXML.
using System.Collections;

namespace Aspose.Cells.Tables
{
    public class ListObjectCollection : IEnumerable<ListObject>
    {
        private readonly Worksheet _worksheet;
        private readonly List<ListObject> _tables = new();

        internal ListObjectCollection(Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public ListObject this[int index] => _tables[index];

        /// <summary>
        /// Adds a table over the 0-based rows and columns (both corners inclusive) and returns its index. The first row
        /// is the header when hasHeaders is set; the header cells give the column names.
        /// </summary>
        public int Add(int startRow, int startColumn, int endRow, int endColumn, bool hasHeaders)
        {
            var table = new ListObject(startRow, startColumn, endRow, endColumn, hasHeaders)
            {
                DisplayName = "Table" + (_worksheet.Workbook.Worksheets.Sum(x => x.ListObjects._tables.Count) + 1)
            };
            _tables.Add(table);
            return _tables.Count - 1;
        }

        public IEnumerator<ListObject> GetEnumerator() => _tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ListObject
    {
        internal ListObject(int startRow, int startColumn, int endRow, int endColumn, bool hasHeaders)
        {
            StartRow = startRow;
            StartColumn = startColumn;
            EndRow = endRow;
            EndColumn = endColumn;
            ShowHeaderRow = hasHeaders;
            ListColumns = new ListColumnCollection(endColumn - startColumn + 1);
        }

        internal int StartRow { get; }
        internal int StartColumn { get; }
        internal int EndRow { get; }
        internal int EndColumn { get; }

        public string DisplayName { get; set; }

        public bool ShowHeaderRow { get; set; }

        /// <summary>Adds a totals row below the table's last row.</summary>
        public bool ShowTotals { get; set; }

        public bool ShowTableStyleRowStripes { get; set; } = true;

        public bool ShowTableStyleFirstColumn { get; set; }

        public TableStyleType TableStyleType { get; set; } = TableStyleType.TableStyleMedium2;

        public ListColumnCollection ListColumns { get; }
    }

    public class ListColumnCollection : IEnumerable<ListColumn>
    {
        private readonly List<ListColumn> _columns;

        internal ListColumnCollection(int count)
        {
            _columns = Enumerable.Range(0, count).Select(_ => new ListColumn()).ToList();
        }

        public ListColumn this[int index] => _columns[index];

        public IEnumerator<ListColumn> GetEnumerator() => _columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ListColumn
    {
        internal ListColumn()
        {
        }

        /// <summary>What the totals row shows for this column.</summary>
        public TotalsCalculation TotalsCalculation { get; set; } = TotalsCalculation.None;
    }

    public enum TotalsCalculation
    {
        None,
        Sum,
        Count,
        Average,
        Max,
        Min
    }

    public enum TableStyleType
    {
        TableStyleMedium2,
        TableStyleMedium10
    }
}
