/*
 * Finds which rows and columns differ between two worksheets and records them as inserted, deleted
 * or changed, along with pairs of cell locations aligned between the sheets. GetStructure first
 * extracts hashed row and column data for both sheets, then runs either a positional pass or an
 * alignment pass, and both fill result lists held in fields that the returned WorksheetStructure
 * exposes. The alignment pass runs in a fixed order: unique rows, then unique columns, then
 * segmentation into inserts and deletes, then pairing of deletes with inserts at the same shifted
 * position into changed rows or columns. Cancellation is checked between steps.
 */
using System.Threading;
using Aspose.Cells;
using BellaTro.Compare.Engine.Algorithms;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Engine.Utility;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Analysis;

public class RowColumnAnalysis
{
    private readonly Worksheet _sheet1;
    private readonly Worksheet _sheet2;

    private WorksheetData _data1 = null!;
    private WorksheetData _data2 = null!;

    /// <summary>
    /// Indices of rows and columns that the longest common subsequence left unmatched; these are
    /// set only on the advanced path and are read by DetermineInsertsAndDeletes.
    /// </summary>
    private List<int> _uniqueRows1 = null!;
    private List<int> _uniqueRows2 = null!;
    private List<int> _uniqueColumns1 = null!;
    private List<int> _uniqueColumns2 = null!;
    /// <summary>
    /// Pairs of cell locations, the first from sheet 1 and the second from sheet 2, that are
    /// aligned with each other.
    /// </summary>
    private readonly List<(string, string)> _alignedCells;
    private readonly List<int> _insertedRows;
    private readonly List<int> _insertedColumns;
    private readonly List<int> _changedRows;
    private readonly List<int> _changedColumns;
    private readonly List<int> _deletedRows;
    private readonly List<int> _deletedColumns;

    public RowColumnAnalysis(Worksheet sheet1, Worksheet sheet2)
    {
        _sheet1 = sheet1;
        _sheet2 = sheet2;

        _alignedCells = [];
        _insertedRows = [];
        _insertedColumns = [];
        _changedRows = [];
        _changedColumns = [];
        _deletedRows = [];
        _deletedColumns = [];
    }

    /// <summary>
    /// Runs extraction and analysis on every call and returns the field lists themselves, not
    /// copies. When either sheet has no cell range, no analysis runs and the lists are returned as
    /// they are, beside the names and ranges.
    /// </summary>
    public WorksheetStructure GetStructure(ComparisonMode mode, CancellationToken cancellationToken)
    {
        _data1 = new WorksheetDataExtractor().GetData(_sheet1);
        cancellationToken.ThrowIfCancellationRequested();

        _data2 = new WorksheetDataExtractor().GetData(_sheet2);
        cancellationToken.ThrowIfCancellationRequested();

        if (_data1.CellRange != null && _data2.CellRange != null)
        {
            if (mode == ComparisonMode.Basic)
                SimpleRowColumnAnalysis(cancellationToken);
            else
                AdvancedRowColumnAnalysis(cancellationToken);
        }

        return new WorksheetStructure()
        {
            SheetName1 = _sheet1.Name,
            SheetName2 = _sheet2.Name,
            CellRange1 = _data1.CellRange,
            CellRange2 = _data2.CellRange,
            AlignedCells = _alignedCells,
            InsertedRows = _insertedRows,
            InsertedColumns = _insertedColumns,
            ChangedRows = _changedRows,
            ChangedColumns = _changedColumns,
            DeletedRows = _deletedRows,
            DeletedColumns = _deletedColumns
        };
    }

    /// <summary>
    /// Rows with equal hashes at both ends are set aside first, so the LCS runs only over the
    /// differing middle; a row is unique when it is not part of that LCS.
    /// </summary>
    private void DetermineUniqueRows()
    {
        // Trim the rows that are identical at the start and at the end
        var (numTrimmedBefore, numTrimmedAfter) = ArrayUtility.GetTrimmedStartEndBounds(_data1.RowHashes, _data2.RowHashes);

        // Gives the length of each sheet's untrimmed middle; for example, 3 and 2 rows with one
        // identical row trimmed at each end give 1 and 0.
        var numRows1 = _data1.RowHashes.Length - numTrimmedBefore - numTrimmedAfter;
        var numRows2 = _data2.RowHashes.Length - numTrimmedBefore - numTrimmedAfter;

        // If all rows are trimmed, don't perform LCS operations
        if (numRows1 == 0 || numRows2 == 0)
        {
            // One middle is empty, so every row of the other middle is unique; with the numbers
            // above this gives [1] for sheet 1 and [] for sheet 2.
            _uniqueRows1 = Enumerable.Range(numTrimmedBefore, numRows1).ToList();
            _uniqueRows2 = Enumerable.Range(numTrimmedBefore, numRows2).ToList();
            return;
        }

        // Perform LCS algorithm on the rows in the middle
        var slicedRows1 = new ArraySegment<uint>(_data1.RowHashes, numTrimmedBefore, numRows1).ToArray();
        var slicedRows2 = new ArraySegment<uint>(_data2.RowHashes, numTrimmedBefore, numRows2).ToArray();

        // The returned indices are positions within the sliced arrays, not sheet rows.
        var (usedRowsInLcs1, usedRowsInLcs2) = LongestCommonSubsequence.CalculateLCS(slicedRows1, slicedRows2);

        // Clear if all LCS rows are empty
        if (usedRowsInLcs1.All(i => slicedRows1[i] == 0))
        {
            usedRowsInLcs1 = [];
            usedRowsInLcs2 = [];
        }

        // Slice positions not in the LCS are passed through AddOffset with the trimmed count so
        // that they line up with sheet rows again.
        _uniqueRows1 = Enumerable
            .Range(0, numRows1)
            .Except(usedRowsInLcs1)
            .AddOffset(numTrimmedBefore)
            .ToList();
        
        _uniqueRows2 = Enumerable
            .Range(0, numRows2)
            .Except(usedRowsInLcs2)
            .AddOffset(numTrimmedBefore)
            .ToList();
    }

    private void DetermineUniqueColumns()
    {
        // Columns are not trimmed first; the LCS runs over all column hashes.
        var (usedColumnsInLcs1, usedColumnsInLcs2) = LongestCommonSubsequence.CalculateLCS(_data1.ColumnHashes, _data2.ColumnHashes);

        // Clear if all LCS columns are empty
        if (usedColumnsInLcs1.All(i => _data1.ColumnHashes[i] == 0))
        {
            usedColumnsInLcs1 = [];
            usedColumnsInLcs2 = [];
        }

        // The candidates come from the cell range width; CellRange is non-null here because
        // GetStructure runs the analysis only when both ranges exist.
        _uniqueColumns1 = Enumerable.Range(0, _data1.CellRange!.Width).Except(usedColumnsInLcs1).ToList();
        _uniqueColumns2 = Enumerable.Range(0, _data2.CellRange!.Width).Except(usedColumnsInLcs2).ToList();
    }

    /// <summary>
    /// Simple row analysis that compares rows by position and aligns the cells of every row whose hashes differ.
    /// </summary>
    private void SimpleRowColumnAnalysis(CancellationToken cancellationToken)
    {
        // ToList runs the lazy iterator to completion before the cancellation check.
        var unequalRows = GetAllUniqueRows().ToList();
        cancellationToken.ThrowIfCancellationRequested();

        GenerateAlignedCells(unequalRows);
        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Yields indices of all unique rows of two sheets
    /// </summary>
    private IEnumerable<int> GetAllUniqueRows()
    {
        var numRows1 = _data1.RowHashes.Length;
        var numRows2 = _data2.RowHashes.Length;
        // Iterates up to the taller sheet, so a row that exists in only one sheet is always
        // yielded; for example, 5 rows against 3 yields rows 3 and 4, plus any of rows 0 to 2
        // whose hashes differ.
        for (var row = 0; row < Math.Max(numRows1, numRows2); row++)
        {
            if (row < numRows1 && row < numRows2 && _data1.RowHashes[row] == _data2.RowHashes[row])
                continue;

            yield return row;
        }
    }

    /// <summary>
    /// Aligns each listed row cell by cell at the same location in both sheets, across the wider of
    /// the two widths, so a column present in only one sheet is still included.
    /// </summary>
    private void GenerateAlignedCells(IEnumerable<int> rows)
    {
        // keep all cells with maximum width
        var maxWidth = Math.Max(_data1.CellRange!.Width, _data2.CellRange!.Width);
        foreach (var row in rows)
        {
            for (var col = 0; col < maxWidth; col++)
            {
                var location = ExcelUtility.GetLocation(row, col);
                _alignedCells.Add((location, location));
            }
        }
    }

    /// <summary>
    /// Analysis that aligns rows/columns based on matching rows/columns,
    /// to detect inserted, deleted and changed rows and columns.
    /// </summary>
    private void AdvancedRowColumnAnalysis(CancellationToken token)
    {
        // The order matters: the delete and insert step reads the unique lists, and the changed
        // step pairs the deletions and insertions that step produced.
        DetermineUniqueRows();
        token.ThrowIfCancellationRequested();

        DetermineUniqueColumns();
        token.ThrowIfCancellationRequested();

        DetermineInsertsAndDeletes(token);
        token.ThrowIfCancellationRequested();

        UpdateChangedRowsColumns();
        token.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Here we perform a sequence alignment on the sequences of unique rows/columns detected.
    /// </summary>
    private void DetermineInsertsAndDeletes(CancellationToken cancellationToken)
    {
        if (!_uniqueRows1.Any() && !_uniqueRows2.Any() && !_uniqueColumns1.Any() && !_uniqueColumns2.Any()) return;
        // Unique rows on one side only decide the outcome by themselves, and columns are then not
        // examined; the final branch is reached only when rows are unique on both sides or on
        // neither, and likewise for columns.
        if (_uniqueRows1.Any() && !_uniqueRows2.Any())
        {
            _deletedRows.AddRange(_uniqueRows1);
        }
        else if (!_uniqueRows1.Any() && _uniqueRows2.Any())
        {
            _insertedRows.AddRange(_uniqueRows2);
        }
        else if (_uniqueColumns1.Any() && !_uniqueColumns2.Any())
        {
            _deletedColumns.AddRange(_uniqueColumns1);
        }
        else if (!_uniqueColumns1.Any() && _uniqueColumns2.Any())
        {
            _insertedColumns.AddRange(_uniqueColumns2);
        }
        else
        {
            var minHeight = Math.Min(_data1.CellRange!.Height, _data2.CellRange!.Height);
            var minWidth = Math.Min(_data1.CellRange!.Width, _data2.CellRange!.Width);

            // Takes the share of each sheet's rows (and, below, columns) that are unique, keeping
            // the larger of the two sheets' shares.
            var maxPercentDifferentRows = Math.Max((double)_uniqueRows1.Count / _data1.CellRange.Height,
                (double)_uniqueRows2.Count / _data2.CellRange.Height);

            var maxPercentDifferentColumns = Math.Max((double)_uniqueColumns1.Count / _data1.CellRange.Width,
                (double)_uniqueColumns2.Count / _data2.CellRange.Width);

            // Columns drive segmentation only when they differ proportionally less than rows and
            // the shared area is more than twice as tall as it is wide. For example, with two
            // 100x10 sheets, 30 unique rows each (0.3) and 1 unique column each (0.1), 0.1 < 0.3
            // and 100 > 20, so columns are segmented; otherwise rows are.
            if (maxPercentDifferentColumns < maxPercentDifferentRows
                && minHeight > 2 * minWidth)
            {
                var boolArray1 = ArrayUtility.FillBoolArray(_data1.CellRange.Width, _uniqueColumns1);
                var boolArray2 = ArrayUtility.FillBoolArray(_data2.CellRange.Width, _uniqueColumns2);
                var segments = DiffSequences.GetSegments(boolArray1, boolArray2).ToList();
                ProcessColumnSegments(segments, cancellationToken);
            }
            else
            {
                var boolArray1 = ArrayUtility.FillBoolArray(_data1.CellRange.Height, _uniqueRows1);
                var boolArray2 = ArrayUtility.FillBoolArray(_data2.CellRange.Height, _uniqueRows2);
                var segments = DiffSequences.GetSegments(boolArray1, boolArray2).ToList();
                ProcessRowSegments(segments, cancellationToken);
            }
        }

        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Segments holding rows from only one sheet become whole deletions or insertions, while the
    /// other segments are aligned cell by cell by RowColAlign using just those rows.
    /// </summary>
    private void ProcessRowSegments(IEnumerable<DiffSegment> segments, CancellationToken cancellationToken)
    {
        var columnDeletions2 = new Dictionary<int, int>();
        var columnDeletions1 = new Dictionary<int, int>();
        var alignedSegments = 0;
        foreach (var segment in segments)
        {
            var rows1 = segment.List1;
            var rows2 = segment.List2;

            if (rows1.Any() && !rows2.Any())
            {
                _deletedRows.AddRange(rows1);
            }
            else if (!rows1.Any() && rows2.Any())
            {
                _insertedRows.AddRange(rows2);
            }
            else
            {
                var result = new RowColAlign(_data1, _data2)
                    .WithRowLookup(rows1, rows2)
                    .RunAlgorithm();
                cancellationToken.ThrowIfCancellationRequested();

                _alignedCells.AddRange(result.AlignedCells);
                // Rows that RowColAlign drops from sheet 2 count as inserted, and rows it drops
                // from sheet 1 count as deleted.
                _insertedRows.AddRange(result.RowDeletions2);
                _deletedRows.AddRange(result.RowDeletions1);

                // Column drops are counted per column across aligned segments rather than added
                // directly.
                foreach (var deletion in result.ColumnDeletions2)
                {
                    columnDeletions2.TryGetValue(deletion, out var count);
                    columnDeletions2[deletion] = count + 1;
                }

                foreach (var deletion in result.ColumnDeletions1)
                {
                    columnDeletions1.TryGetValue(deletion, out var count);
                    columnDeletions1[deletion] = count + 1;
                }

                alignedSegments++;
            }

            cancellationToken.ThrowIfCancellationRequested();
        }

        // A column is reported only if it was dropped in every aligned segment; with 3 aligned
        // segments, a column dropped in all 3 is kept and one dropped in 2 is not. With no aligned
        // segments, the dictionaries are empty and nothing is added.
        _insertedColumns.AddRange(columnDeletions2
            .Where(x => x.Value == alignedSegments)
            .Select(x => x.Key)
            .ToList());
        _deletedColumns.AddRange(columnDeletions1
            .Where(x => x.Value == alignedSegments)
            .Select(x => x.Key)
            .ToList());
    }

    /// <summary>
    /// Mirrors ProcessRowSegments with rows and columns swapped: columns come from the segments,
    /// and a row is inserted or deleted only if every aligned segment drops it.
    /// </summary>
    private void ProcessColumnSegments(IEnumerable<DiffSegment> segments, CancellationToken cancellationToken)
    {
        var rowDeletions2 = new Dictionary<int, int>();
        var rowDeletions1 = new Dictionary<int, int>();
        var alignedSegments = 0;
        foreach (var segment in segments)
        {
            var columns1 = segment.List1;
            var columns2 = segment.List2;

            if (columns1.Any() && !columns2.Any())
            {
                _deletedColumns.AddRange(columns1);
            }
            else if (!columns1.Any() && columns2.Any())
            {
                _insertedColumns.AddRange(columns2);
            }
            else
            {
                var result = new RowColAlign(_data1, _data2)
                    .WithColumnLookup(columns1, columns2)
                    .RunAlgorithm();
                cancellationToken.ThrowIfCancellationRequested();

                _alignedCells.AddRange(result.AlignedCells);
                _insertedColumns.AddRange(result.ColumnDeletions2);
                _deletedColumns.AddRange(result.ColumnDeletions1);

                foreach (var deletion in result.RowDeletions2)
                {
                    rowDeletions2.TryGetValue(deletion, out var count);
                    rowDeletions2[deletion] = count + 1;
                }

                foreach (var deletion in result.RowDeletions1)
                {
                    rowDeletions1.TryGetValue(deletion, out var count);
                    rowDeletions1[deletion] = count + 1;
                }

                alignedSegments++;
            }

            cancellationToken.ThrowIfCancellationRequested();
        }

        _insertedRows.AddRange(rowDeletions2
            .Where(x => x.Value == alignedSegments)
            .Select(x => x.Key)
            .ToList());
        _deletedRows.AddRange(rowDeletions1
            .Where(x => x.Value == alignedSegments)
            .Select(x => x.Key)
            .ToList());
    }

    /// <summary>
    /// Turns a deletion and an insertion that sit at the same position, once earlier unpaired
    /// deletions and insertions are accounted for, into one changed row or column recorded by its
    /// sheet 1 index. The walk relies on both lists being in ascending order.
    /// </summary>
    private void UpdateChangedRowsColumns()
    {
        var i = 0;
        var j = 0;
        var diff = 0;

        // diff is how far sheet 1 indices run ahead of sheet 2 indices at this point. For example,
        // with deleted [1, 5] and inserted [4], 1 < 4 skips row 1 and makes diff 1, then 5 equals
        // 4 + 1, so row 5 becomes changed.
        while (i < _deletedRows.Count && j < _insertedRows.Count)
        {
            if (_deletedRows[i] < (_insertedRows[j] + diff))
            {
                i++;
                diff++;
            }
            else if (_deletedRows[i] > (_insertedRows[j] + diff))
            {
                j++;
                diff--;
            }
            else
            {
                // Removing both entries without moving i or j brings the next ones into place, and
                // diff stays the same because the pair shifts neither sheet.
                _changedRows.Add(_deletedRows[i]);
                _deletedRows.RemoveAt(i);
                _insertedRows.RemoveAt(j);
            }
        }

        // The same pairing is repeated for columns, starting again from zero offset.
        i = 0;
        j = 0;
        diff = 0;
        while (i < _deletedColumns.Count && j < _insertedColumns.Count)
        {
            if (_deletedColumns[i] < (_insertedColumns[j] + diff))
            {
                i++;
                diff++;
            }
            else if (_deletedColumns[i] > (_insertedColumns[j] + diff))
            {
                j++;
                diff--;
            }
            else
            {
                _changedColumns.Add(_deletedColumns[i]);
                _deletedColumns.RemoveAt(i);
                _insertedColumns.RemoveAt(j);
            }
        }
    }
}
