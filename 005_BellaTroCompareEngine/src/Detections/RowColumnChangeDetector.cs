/*
 * Reports row and column inserts and deletes, and hidden or visible changes, between two
 * worksheets. It works from a precomputed structure of cell ranges and inserted, deleted and
 * changed indices, plus the cell changes already found. DetectChanges resets the shared _changes
 * list, fills it first with inserts and deletes and then with visibility changes, and returns it.
 * Both phases do nothing when either cell range is null. Cancellation is checked after each group,
 * so a cancelled run throws OperationCanceledException instead of returning a partial list. Every
 * change is tagged with the second sheet's name.
 */
namespace BellaTro.Compare.Engine.Detections
{
    using BellaTro.Compare.Engine.Extensions;
    using BellaTro.Compare.Model.Changes;
    using BellaTro.Compare.Model.Changes.Worksheet;
    using BellaTro.Compare.Model.DTO;
    using Aspose.Cells;
    using System.Threading;

    public class RowColumnChangeDetector
    {
        private readonly Worksheet _sheet1;
        private readonly Worksheet _sheet2;
        private readonly WorksheetStructure _structure;
        private readonly List<CellChange> _cellChanges;
        private List<WorksheetChange> _changes;

        public RowColumnChangeDetector(Worksheet sheet1, Worksheet sheet2, WorksheetStructure structure, List<CellChange> cellChanges)
        {
            _sheet1 = sheet1;
            _sheet2 = sheet2;
            _structure = structure;
            _cellChanges = cellChanges;
        }

        public List<WorksheetChange> DetectChanges(CancellationToken token)
        {
            _changes = [];
            DetectInsertsAndDeletes(token);
            DetectStateChanges(token);
            return _changes;
        }

        private void DetectInsertsAndDeletes(CancellationToken token)
        {
            if (_structure.CellRange1 == null || _structure.CellRange2 == null)
            {
                return;
            }
            if (_structure.InsertedRows.Any())
            {
                // Inserted rows past the shifted end of the range are kept only while they are
                // consecutive and heavily changed: a row needs more than 90% of the range width in
                // cell changes. With a width of 20 the limit is (int)18.0 = 18, so at least 19
                // changed cells are needed.
                int maxInsertedRow = ComputeLastRowColumnWithCells(_structure.CellRange1.LastRow, _structure.InsertedRows, (int row) => _cellChanges.GetChangesInRow(row).Count() > (int)(0.9 * _structure.CellRange2.Width));
                _changes.AddRange(_structure.InsertedRows.Where((int row) => row <= maxInsertedRow).Select((int row) => new RowInsert(_sheet2.Name, row)));
                token.ThrowIfCancellationRequested();
            }
            if (_structure.DeletedRows.Any())
            {
                int maxDeletedRow = ComputeLastRowColumnWithCells(_structure.CellRange2.LastRow, _structure.DeletedRows, (int row) => _cellChanges.GetChangesInRow(row).Count() > (int)(0.9 * _structure.CellRange1.Width));
                _changes.AddRange(_structure.DeletedRows.Where((int row) => row <= maxDeletedRow).Select((int row) => new RowDelete(_sheet2.Name, row)));
                token.ThrowIfCancellationRequested();
            }
            if (_structure.InsertedColumns.Any())
            {
                int maxInsertedColumn = ComputeLastRowColumnWithCells(_structure.CellRange1.LastColumn, _structure.InsertedColumns, (int column) => _cellChanges.GetChangesInColumn(column).Count() > (int)(0.9 * _structure.CellRange2.Height));
                _changes.AddRange(_structure.InsertedColumns.Where((int column) => column <= maxInsertedColumn).Select((int column) => new ColumnInsert(_sheet2.Name, column)));
                token.ThrowIfCancellationRequested();
            }
            if (_structure.DeletedColumns.Any())
            {
                int maxDeletedColumn = ComputeLastRowColumnWithCells(_structure.CellRange2.LastColumn, _structure.DeletedColumns, (int column) => _cellChanges.GetChangesInColumn(column).Count() > (int)(0.9 * _structure.CellRange1.Height));
                _changes.AddRange(_structure.DeletedColumns.Where((int column) => column <= maxDeletedColumn).Select((int column) => new ColumnDelete(_sheet2.Name, column)));
                token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Walks the indices while moving a boundary that starts at minimal. An index at or below
        /// the boundary moves it up by one. An index past the boundary is accepted only when it
        /// equals boundary + 1 and check passes, and the first failure stops the walk. The returned
        /// boundary caps which indices are reported. Example with minimal 10 and indices 3, 11, 12,
        /// 14: the boundary becomes 11, 12, 13, then 14 only if check(14) passes; otherwise the
        /// result is 13.
        /// </summary>
        private int ComputeLastRowColumnWithCells(int minimal, IEnumerable<int> indices, Func<int, bool> check)
        {
            foreach (int index in indices)
            {
                if (index > minimal && (index != minimal + 1 || !check(index)))
                {
                    break;
                }
                minimal++;
            }
            return minimal;
        }

        private void DetectStateChanges(CancellationToken token)
        {
            if (_structure.CellRange1 != null && _structure.CellRange2 != null)
            {
                DetectRowStateChanges();
                token.ThrowIfCancellationRequested();
                DetectColumnStateChanges();
                token.ThrowIfCancellationRequested();
            }
        }

        private void DetectRowStateChanges()
        {
            // Rows that are not deleted, inserted or changed are taken as the same rows in order,
            // so the i-th surviving old row is compared with the i-th surviving new row. Range
            // offsets from 0 are used directly as sheet row indices.
            List<int> oldRows = Enumerable.Range(0, _structure.CellRange1.Height).Except(_structure.DeletedRows).Except(_structure.ChangedRows).ToList();
            List<int> newRows = Enumerable.Range(0, _structure.CellRange2.Height).Except(_structure.InsertedRows).Except(_structure.ChangedRows).ToList();
            int pairedCount = Math.Min(oldRows.Count, newRows.Count);
            for (int i = 0; i < pairedCount; i++)
            {
                CompareRows(_sheet1.Cells.Rows[oldRows[i]], _sheet2.Cells.Rows[newRows[i]]);
            }
            // Leftover old rows with no partner are reported as RowVisible when hidden, and
            // leftover new rows as RowHidden when hidden.
            for (int j = pairedCount; j < oldRows.Count; j++)
            {
                InspectRow(_sheet1.Cells.Rows[oldRows[j]], inserted: false);
            }
            for (int k = pairedCount; k < newRows.Count; k++)
            {
                InspectRow(_sheet2.Cells.Rows[newRows[k]], inserted: true);
            }
            // Inserted and changed rows are read from the second sheet and treated as new, so each
            // hidden one yields RowHidden.
            foreach (int row in _structure.InsertedRows.Concat(_structure.ChangedRows))
            {
                InspectRow(_sheet2.Cells.Rows[row], inserted: true);
            }
        }

        /// <summary>
        /// Mirrors DetectRowStateChanges for columns, using range widths and the column index sets.
        /// </summary>
        private void DetectColumnStateChanges()
        {
            List<int> oldColumns = Enumerable.Range(0, _structure.CellRange1.Width).Except(_structure.DeletedColumns).Except(_structure.ChangedColumns).ToList();
            List<int> newColumns = Enumerable.Range(0, _structure.CellRange2.Width).Except(_structure.InsertedColumns).Except(_structure.ChangedColumns).ToList();
            int pairedCount = Math.Min(oldColumns.Count, newColumns.Count);
            for (int i = 0; i < pairedCount; i++)
            {
                CompareColumns(_sheet1.Cells.Columns[oldColumns[i]], _sheet2.Cells.Columns[newColumns[i]]);
            }
            for (int j = pairedCount; j < oldColumns.Count; j++)
            {
                InspectColumn(_sheet1.Cells.Columns[oldColumns[j]], inserted: false);
            }
            for (int k = pairedCount; k < newColumns.Count; k++)
            {
                InspectColumn(_sheet2.Cells.Columns[newColumns[k]], inserted: true);
            }
            foreach (int column in _structure.InsertedColumns.Concat(_structure.ChangedColumns))
            {
                InspectColumn(_sheet2.Cells.Columns[column], inserted: true);
            }
        }

        /// <summary>
        /// Only a change in hidden state is reported, at the target row's index. Rows that are
        /// hidden on both sides, or visible on both, add nothing.
        /// </summary>
        private void CompareRows(Row sourceRow, Row targetRow)
        {
            if (!sourceRow.IsHidden && targetRow.IsHidden)
            {
                _changes.Add(new RowHidden(_sheet2.Name, targetRow.Index));
            }
            if (sourceRow.IsHidden && !targetRow.IsHidden)
            {
                _changes.Add(new RowVisible(_sheet2.Name, targetRow.Index));
            }
        }

        /// <summary>
        /// A row seen on one side only produces a change only when it is hidden. A new hidden row
        /// gives RowHidden, an old hidden row gives RowVisible, and visible rows add nothing.
        /// </summary>
        private void InspectRow(Row row, bool inserted)
        {
            if (inserted)
            {
                if (row.IsHidden)
                {
                    _changes.Add(new RowHidden(_sheet2.Name, row.Index));
                }
            }
            else if (row.IsHidden)
            {
                _changes.Add(new RowVisible(_sheet2.Name, row.Index));
            }
        }

        /// <summary>
        /// Reports the same hidden-state transitions as CompareRows, for columns, at the target
        /// column's index.
        /// </summary>
        private void CompareColumns(Column sourceColumn, Column targetColumn)
        {
            if (!sourceColumn.IsHidden && targetColumn.IsHidden)
            {
                _changes.Add(new ColumnHidden(_sheet2.Name, targetColumn.Index));
            }
            if (sourceColumn.IsHidden && !targetColumn.IsHidden)
            {
                _changes.Add(new ColumnVisible(_sheet2.Name, targetColumn.Index));
            }
        }

        /// <summary>
        /// Follows InspectRow for columns: only hidden columns produce a change, as ColumnHidden
        /// when new and ColumnVisible when old.
        /// </summary>
        private void InspectColumn(Column column, bool inserted)
        {
            if (inserted)
            {
                if (column.IsHidden)
                {
                    _changes.Add(new ColumnHidden(_sheet2.Name, column.Index));
                }
            }
            else if (column.IsHidden)
            {
                _changes.Add(new ColumnVisible(_sheet2.Name, column.Index));
            }
        }
    }
}
