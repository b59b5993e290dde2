// Replacement of the used surface of a paid spreadsheet library: a worksheet's grid of cells (Cells, Cell, Row, Column,
// Range, CellArea, CellsHelper). The grid lives in memory: WorkbookReader fills it from the file through
// DocumentFormat.OpenXml, WorkbookWriter saves it through ClosedXML. Rows and columns are 0-based throughout.
using System.Collections;
using System.Globalization;

namespace Aspose.Cells
{
    /// <summary>
    /// The cells of one worksheet, with only the cells that the file holds or that were written stored. Enumeration goes
    /// row by row and yields stored cells only.
    /// </summary>
    public class Cells : IEnumerable<Cell>
    {
        internal const int MaxRowIndex = 1048575;
        internal const int MaxColumnIndex = 16383;

        private readonly Worksheet _worksheet;
        private readonly SortedDictionary<int, SortedDictionary<int, Cell>> _rows = new();

        internal Cells(Worksheet worksheet)
        {
            _worksheet = worksheet;
            Rows = new RowCollection();
            Columns = new ColumnCollection();
        }

        internal Worksheet Worksheet => _worksheet;

        public RowCollection Rows { get; }

        public ColumnCollection Columns { get; }

        /// <summary>
        /// The cell at a 0-based row and column. A cell that is not stored comes back empty and is stored only once a
        /// value or style is set on it, so reading never changes the collection.
        /// </summary>
        public Cell this[int row, int column]
        {
            get
            {
                if (_rows.TryGetValue(row, out var cells) && cells.TryGetValue(column, out var cell))
                {
                    return cell;
                }
                return new Cell(this, row, column);
            }
        }

        /// <summary>
        /// The cell at an A1-style address such as "B3".
        /// </summary>
        public Cell this[string cellName]
        {
            get
            {
                CellsHelper.CellNameToIndex(cellName, out var row, out var column);
                return this[row, column];
            }
        }

        /// <summary>
        /// The 0-based index of the last row that holds a value or formula, or -1 when there is none.
        /// </summary>
        public int MaxDataRow
        {
            get
            {
                foreach (var row in _rows.Reverse())
                {
                    if (row.Value.Values.Any(x => x.HasData))
                    {
                        return row.Key;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// A range from its first 0-based row and column and its counts of rows and columns.
        /// </summary>
        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            return new Range(this, firstRow, firstColumn, totalRows, totalColumns);
        }

        /// <summary>
        /// A range from an address: "A1:C3", "A1", a whole row "5:5" or a whole column "B:B".
        /// </summary>
        public Range CreateRange(string address)
        {
            var parts = address.Replace("$", "").Split(':');
            ParseRangePart(parts[0], out var row1, out var column1);
            ParseRangePart(parts.Length > 1 ? parts[1] : parts[0], out var row2, out var column2);
            int firstRow = row1 ?? 0, lastRow = row2 ?? MaxRowIndex;
            int firstColumn = column1 ?? 0, lastColumn = column2 ?? MaxColumnIndex;
            return new Range(this, firstRow, firstColumn, lastRow - firstRow + 1, lastColumn - firstColumn + 1);
        }

        private static void ParseRangePart(string part, out int? row, out int? column)
        {
            var letters = new string(part.TakeWhile(char.IsLetter).ToArray());
            var digits = part.Substring(letters.Length);
            column = letters.Length > 0 ? CellsHelper.ColumnNameToIndex(letters) : null;
            row = digits.Length > 0 ? int.Parse(digits, CultureInfo.InvariantCulture) - 1 : null;
            if (row is null && column is null)
            {
                throw new ArgumentException($"Invalid cell address '{part}'.");
            }
        }

        public IEnumerator<Cell> GetEnumerator()
        {
            foreach (var row in _rows.Values)
            {
                foreach (var cell in row.Values)
                {
                    yield return cell;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Stored cells inside the given bounds, row by row. Small spans are looked up, large ones filtered.
        /// </summary>
        internal IEnumerable<Cell> GetStoredCells(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            IEnumerable<SortedDictionary<int, Cell>> rows;
            if (lastRow - firstRow + 1 <= _rows.Count)
            {
                rows = Enumerable.Range(firstRow, Math.Max(0, lastRow - firstRow + 1))
                    .Select(r => _rows.TryGetValue(r, out var cells) ? cells : null)
                    .Where(x => x is not null);
            }
            else
            {
                rows = _rows.Where(x => x.Key >= firstRow && x.Key <= lastRow).Select(x => x.Value);
            }

            foreach (var cells in rows)
            {
                if (lastColumn - firstColumn + 1 <= cells.Count)
                {
                    for (var column = firstColumn; column <= lastColumn; column++)
                    {
                        if (cells.TryGetValue(column, out var cell))
                        {
                            yield return cell;
                        }
                    }
                }
                else
                {
                    foreach (var cell in cells.Values)
                    {
                        if (cell.Column >= firstColumn && cell.Column <= lastColumn)
                        {
                            yield return cell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a cell that was handed out empty, once something is set on it.
        /// </summary>
        internal void Store(Cell cell)
        {
            if (!_rows.TryGetValue(cell.Row, out var cells))
            {
                cells = new SortedDictionary<int, Cell>();
                _rows.Add(cell.Row, cells);
            }
            cells[cell.Column] = cell;
        }

        internal bool IsStored(Cell cell)
        {
            return _rows.TryGetValue(cell.Row, out var cells) && cells.TryGetValue(cell.Column, out var stored) && ReferenceEquals(stored, cell);
        }
    }

    /// <summary>
    /// One cell: its value, formula and style.
    /// </summary>
    public class Cell
    {
        private readonly Cells _cells;
        private object _value;
        private string _formula;
        private Style _style;

        internal Cell(Cells cells, int row, int column)
        {
            _cells = cells;
            Row = row;
            Column = column;
        }

        /// <summary>0-based row index.</summary>
        public int Row { get; }

        /// <summary>0-based column index.</summary>
        public int Column { get; }

        /// <summary>The A1-style address, such as "B3".</summary>
        public string Name => CellsHelper.CellIndexToName(Row, Column);

        public Worksheet Worksheet => _cells.Worksheet;

        /// <summary>
        /// The value: null when empty, else a string, a double, a bool, or a DateTime when a number carries a date
        /// format. A formula cell gives its last calculated value; an error gives its text, such as "#N/A".
        /// </summary>
        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                Attach();
            }
        }

        /// <summary>
        /// The formula with a leading "=", such as "=SUM(A1:A3)", or null when the cell holds none.
        /// </summary>
        public string Formula => _formula;

        /// <summary>
        /// The value as text, formatted with the cell's number format as the spreadsheet would show it.
        /// </summary>
        public string StringValue => NumberFormatter.Format(_value, _style?.Custom, Worksheet.Workbook.Date1904);

        internal bool HasData => _value is not null || _formula is not null;

        internal Style StyleOrNull => _style;

        /// <summary>
        /// A copy of the cell's style, holding its number format (Number and Custom).
        /// </summary>
        public Style GetStyle()
        {
            return (_style ?? Worksheet.Workbook.DefaultStyle).Clone();
        }

        public void SetStyle(Style style)
        {
            _style = style.Clone();
            Attach();
        }

        internal void Load(object value, string formula, Style style)
        {
            _value = value;
            _formula = formula;
            _style = style;
        }

        private void Attach()
        {
            if (!_cells.IsStored(this))
            {
                _cells.Store(this);
            }
        }
    }

    /// <summary>
    /// The rows of a worksheet that carry settings of their own (from the file); any other row is a plain visible one.
    /// </summary>
    public class RowCollection
    {
        private readonly Dictionary<int, Row> _rows = new();

        internal RowCollection()
        {
        }

        public Row this[int index] => _rows.TryGetValue(index, out var row) ? row : new Row(index, false);

        internal void Add(Row row) => _rows[row.Index] = row;
    }

    public class Row
    {
        internal Row(int index, bool isHidden)
        {
            Index = index;
            IsHidden = isHidden;
        }

        /// <summary>0-based row index.</summary>
        public int Index { get; }

        public bool IsHidden { get; }
    }

    /// <summary>
    /// The columns of a worksheet. The file gives settings for spans of columns; one column's settings come from its
    /// span, and setting a width stores the column on its own.
    /// </summary>
    public class ColumnCollection
    {
        private readonly Dictionary<int, Column> _columns = new();
        private readonly List<(int First, int Last, double Width, bool Hidden)> _spans = new();

        internal ColumnCollection()
        {
        }

        public Column this[int index]
        {
            get
            {
                if (_columns.TryGetValue(index, out var column))
                {
                    return column;
                }
                foreach (var span in _spans)
                {
                    if (span.First <= index && index <= span.Last)
                    {
                        return new Column(this, index, span.Width, span.Hidden);
                    }
                }
                return new Column(this, index, 0, false);
            }
        }

        internal IEnumerable<Column> Stored => _columns.Values.OrderBy(x => x.Index);

        internal void AddSpan(int first, int last, double width, bool hidden) => _spans.Add((first, last, width, hidden));

        internal void Store(Column column) => _columns[column.Index] = column;
    }

    public class Column
    {
        private readonly ColumnCollection _owner;
        private double _width;

        internal Column(ColumnCollection owner, int index, double width, bool isHidden)
        {
            _owner = owner;
            Index = index;
            _width = width;
            IsHidden = isHidden;
        }

        /// <summary>0-based column index.</summary>
        public int Index { get; }

        public bool IsHidden { get; }

        /// <summary>The width in characters; 0 when the file leaves it at the default.</summary>
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                _owner.Store(this);
            }
        }
    }

    /// <summary>
    /// A rectangle of cells. Enumeration yields the stored cells inside it only, row by row, never every cell of a
    /// whole row or column.
    /// </summary>
    public class Range : IEnumerable
    {
        private readonly Cells _cells;

        internal Range(Cells cells, int firstRow, int firstColumn, int rowCount, int columnCount)
        {
            _cells = cells;
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        internal int FirstRow { get; }
        internal int FirstColumn { get; }
        internal int RowCount { get; }
        internal int ColumnCount { get; }

        /// <summary>
        /// Gives every cell of the range a copy of the style, replacing its whole style.
        /// </summary>
        public void SetStyle(Style style)
        {
            foreach (var cell in AllCells())
            {
                cell.SetStyle(style);
            }
        }

        /// <summary>
        /// Copies only the properties that the flag names from the style onto every cell of the range.
        /// </summary>
        public void ApplyStyle(Style style, StyleFlag flag)
        {
            foreach (var cell in AllCells())
            {
                var merged = cell.GetStyle();
                merged.Apply(style, flag);
                cell.SetStyle(merged);
            }
        }

        private IEnumerable<Cell> AllCells()
        {
            for (var row = FirstRow; row < FirstRow + RowCount; row++)
            {
                for (var column = FirstColumn; column < FirstColumn + ColumnCount; column++)
                {
                    yield return _cells[row, column];
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _cells.GetStoredCells(FirstRow, FirstColumn, FirstRow + RowCount - 1, FirstColumn + ColumnCount - 1).GetEnumerator();
        }
    }

    /// <summary>
    /// A rectangle given by its 0-based first and last rows and columns.
    /// </summary>
    public struct CellArea
    {
        public int StartRow;
        public int StartColumn;
        public int EndRow;
        public int EndColumn;

        public static CellArea CreateCellArea(int startRow, int startColumn, int endRow, int endColumn)
        {
            return new CellArea { StartRow = startRow, StartColumn = startColumn, EndRow = endRow, EndColumn = endColumn };
        }
    }

    public static class CellsHelper
    {
        /// <summary>
        /// The A1-style name of a 0-based row and column: (0, 0) is "A1", (3, 7) is "H4".
        /// </summary>
        public static string CellIndexToName(int row, int column)
        {
            return ColumnIndexToName(column) + (row + 1).ToString(CultureInfo.InvariantCulture);
        }

        internal static string ColumnIndexToName(int column)
        {
            var name = "";
            column++;
            while (column > 0)
            {
                var rest = (column - 1) % 26;
                name = (char)('A' + rest) + name;
                column = (column - 1) / 26;
            }
            return name;
        }

        internal static int ColumnNameToIndex(string name)
        {
            var index = 0;
            foreach (var c in name.ToUpperInvariant())
            {
                index = index * 26 + (c - 'A' + 1);
            }
            return index - 1;
        }

        internal static void CellNameToIndex(string name, out int row, out int column)
        {
            name = name.Replace("$", "");
            var letters = new string(name.TakeWhile(char.IsLetter).ToArray());
            if (letters.Length == 0 || letters.Length == name.Length)
            {
                throw new ArgumentException($"Invalid cell name '{name}'.");
            }
            column = ColumnNameToIndex(letters);
            row = int.Parse(name.Substring(letters.Length), CultureInfo.InvariantCulture) - 1;
        }
    }
}
