/*
 * Compares two Aspose worksheets and returns cell-level changes: inserted, deleted and edited
 * values and formulas, and switches between a value and a formula. DetectChanges works from a
 * precomputed WorksheetStructure. When only one side has a cell range, every populated cell counts
 * as inserted or deleted. Otherwise it compares aligned cell pairs first, then cells in changed,
 * deleted and inserted rows, then cells in the same kinds of columns, and it maps other cells
 * between sheets with CalculateCellOffset. Every pass appends to the shared _changes list, and
 * each public method replaces that list before it starts.
 */
using Aspose.Cells.Utility;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Engine.Utility;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Cell;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Detections;

public class CellChangeDetector
{
    private readonly Aspose.Cells.Worksheet _sheet1;
    private readonly Aspose.Cells.Worksheet _sheet2;
    private readonly WorksheetStructure _structure;
    private readonly FormulaTransformer _formulaTransformer;
    /// <summary>
    /// Filled through CompareCells, CellInsert and CellDelete. A list returned by an earlier call
    /// is left alone by later calls, because each public method assigns a new one.
    /// </summary>
    private List<CellChange> _changes;

    /// <summary>
    /// With this constructor the structure and the transformer are null, so only DetectInsertions
    /// and DetectDeletions can run. DetectChanges reads the structure, and formula comparison needs
    /// the transformer.
    /// </summary>
    public CellChangeDetector(Aspose.Cells.Worksheet sheet1, Aspose.Cells.Worksheet sheet2) : this(sheet1, sheet2, null, null)
    {
    }
    
    public CellChangeDetector(Aspose.Cells.Worksheet sheet1, Aspose.Cells.Worksheet sheet2, WorksheetStructure structure, FormulaTransformer formulaTransformer)
    {
        _sheet1 = sheet1;
        _sheet2 = sheet2;
        _structure = structure;
        _formulaTransformer = formulaTransformer;
    }
    
    /// <summary>
    /// The row passes run before the column passes, and the column passes use the row sets to skip
    /// cells already reported. Cancellation is checked after each row or column and after the whole
    /// aligned-cell loop, not after each cell.
    /// </summary>
    public List<CellChange> DetectChanges(CancellationToken cancellationToken)
    {
        _changes = new List<CellChange>();
        
        // If one of the sheets have no change data, we can compare all cells
        if (_structure.CellRange1 is null && _structure.CellRange2 is { })
        {
            return DetectInsertions();
        }
        if (_structure.CellRange1 is { } && _structure.CellRange2 is null)
        {
            return DetectDeletions();
        }
        
        // Detect changes in cells already in their final positions
        if (_structure.AlignedCells.Any())
        {
            DetectCellChangesInAlignedCells(cancellationToken);
        }
        
        // For each row in the sheet structure, detect changes in cells in that row
        if (_structure.InsertedRows.Any() || _structure.ChangedRows.Any() || _structure.DeletedRows.Any())
        {
            DetectCellChangesInRows(cancellationToken);
        }
        
        // For each column in the sheet structure, detect changes in cells in that column
        if (_structure.InsertedColumns.Any() || _structure.ChangedColumns.Any() || _structure.DeletedColumns.Any())
        {
            DetectCellChangesInColumns(cancellationToken);
        }
        
        return _changes;
    }

    /// <summary>
    /// Cells are paired by identical row and column, with no offset, and the counterpart is null
    /// when _sheet1 is null. A cell with neither a formula nor a value adds nothing.
    /// </summary>
    public List<CellChange> DetectInsertions()
    {
        _changes = new List<CellChange>();
        // Note that the user wants *all* changes, we cannot filter inserted rows and columns
        foreach (var cell2 in _sheet2.GetAllCells())
        {
            var cell1 = _sheet1?.GetCell(cell2.Row, cell2.Column);
            CellInsert(cell1, cell2);
        }
        
        return _changes;
    }

    /// <summary>
    /// Each cell of the first sheet is reported as a formula or value deletion against the cell at
    /// the same address in the second sheet, or against null when _sheet2 is null.
    /// </summary>
    public List<CellChange> DetectDeletions()
    {
        _changes = new List<CellChange>();
        foreach (var cell1 in _sheet1.GetAllCells())
        {
            var cell2 = _sheet2?.GetCell(cell1.Row, cell1.Column);
            CellDelete(cell1, cell2);
        }

        return _changes;
    }

    private void DetectCellChangesInAlignedCells(CancellationToken cancellationToken)
    {
        foreach (var (cellAddress1, cellAddress2) in _structure.AlignedCells)
        {
            CompareCells(_sheet1.GetCell(cellAddress1), _sheet2.GetCell(cellAddress2));
        }
        
        cancellationToken.ThrowIfCancellationRequested();
    }
    
    /// <summary>
    /// Changed and deleted rows are numbered in the first sheet, so their offset is added to reach
    /// the second sheet. Inserted rows are numbered in the second sheet, so the offset is computed
    /// from second-sheet coordinates and subtracted to find the first-sheet cell.
    /// </summary>
    private void DetectCellChangesInRows(CancellationToken cancellationToken)
    {
        // Detect changes in aligned changed rows cells
        foreach (var rowNumber1 in _structure.ChangedRows)
        {
            // Only the columns of cells returned for the first-sheet row are visited, so a cell
            // that exists only in the second sheet's row is not compared here.
            foreach (var col in _sheet1.GetCellsInRow(rowNumber1).Select(x => x.Column))
            {
                var (rowOffset, colOffset) = CalculateCellOffset(rowNumber1, col);
                CompareCells(_sheet1.GetCell(rowNumber1, col), _sheet2.GetCell(rowNumber1 + rowOffset, col + colOffset));
            }
            cancellationToken.ThrowIfCancellationRequested();
        }
        
        // Detect deletions in rows
        foreach (var rowNumber1 in _structure.DeletedRows)
        {
            foreach (var col in _sheet1.GetCellsInRow(rowNumber1).Select(x => x.Column))
            {
                var (rowOffset, colOffset) = CalculateCellOffset(rowNumber1, col);
                CellDelete(_sheet1.GetCell(rowNumber1, col), _sheet2.GetCell(rowNumber1 + rowOffset, col + colOffset));
            }

            cancellationToken.ThrowIfCancellationRequested();
        }
        
        // Detect insertions in rows
        foreach (var rowNumber2 in _structure.InsertedRows)
        {
            foreach (var col in _sheet2.GetCellsInRow(rowNumber2).Select(x => x.Column))
            {
                var (rowOffset, colOffset) = CalculateCellOffset(rowNumber2, col);
                // Example: for inserted row 6, with another insert at row 2 and no deletions, the
                // offset is 1 as long as row 6 is within CellRange1.LastRow, so first-sheet row 5
                // is looked up.
                CellInsert(_sheet1.GetCell(rowNumber2 - rowOffset, col - colOffset), _sheet2.GetCell(rowNumber2, col));
            }

            cancellationToken.ThrowIfCancellationRequested();
        }
    }

    private void DetectCellChangesInColumns(CancellationToken cancellationToken)
    {
        // Detect changes in columns
        foreach (var colNum in _structure.ChangedColumns)
        {
            foreach (var row in _sheet1.GetCellsInColumn(colNum).Select(x => x.Row))
            {
                // If the row was in the row set, it has already been compared
                if (_structure.ChangedRows.Contains(row)) continue;
                
                var (rowOffset, colOffset) = CalculateCellOffset(row, colNum);
                CompareCells(_sheet1.GetCell(row, colNum), _sheet2.GetCell(row + rowOffset, colNum + colOffset));
            }
            
            cancellationToken.ThrowIfCancellationRequested();
        }
        
        // Detect missing cells in deleted columns
        foreach (var colNum in _structure.DeletedColumns)
        {
            foreach (var row in _sheet1.GetCellsInColumn(colNum).Select(x => x.Row))
            {
                // If the row was in the row set, it has already been compared
                if (_structure.DeletedRows.Contains(row)) continue;
                
                var (rowOffset, colOffset) = CalculateCellOffset(row, colNum);
                CellDelete(_sheet1.GetCell(row, colNum), _sheet2.GetCell(row + rowOffset, colNum + colOffset));
            }
            
            cancellationToken.ThrowIfCancellationRequested();
        }
        
        // Detects missing cells in inserted columns
        foreach (var colNum in _structure.InsertedColumns)
        {
            foreach (var row in _sheet2.GetCellsInColumn(colNum).Select(x => x.Row))
            {
                // If the row was in the row set, it has already been compared
                if (_structure.InsertedRows.Contains(row)) continue;
                
                var (rowOffset, colOffset) = CalculateCellOffset(row, colNum);
                CellInsert(_sheet1.GetCell(row - rowOffset, colNum - colOffset), _sheet2.GetCell(row, colNum));
            }
            
            cancellationToken.ThrowIfCancellationRequested();
        }
    }

    /// <summary>
    /// Each inserted row strictly above the given row adds 1 and each deleted row above it
    /// subtracts 1. Inserted rows count only while the row is at most CellRange1.LastRow, and
    /// deleted rows only while it is at most CellRange2.LastRow. Columns follow the same rule with
    /// LastColumn. Example: inserted {2, 7}, deleted {4}, row 8, both last rows 10, gives 2 − 1 =
    /// 1, so first-sheet row 8 pairs with second-sheet row 9.
    /// </summary>
    private (int rowOffset, int colOffset) CalculateCellOffset(int row, int column)
    {
        var rowOffset = _structure.InsertedRows.Count(x => x < row && row <= _structure.CellRange1.LastRow) -
                        _structure.DeletedRows.Count(x => x < row && row <= _structure.CellRange2.LastRow);
        var colOffset = _structure.InsertedColumns.Count(x => x < column && column <= _structure.CellRange1.LastColumn) -
                        _structure.DeletedColumns.Count(x => x < column && column <= _structure.CellRange2.LastColumn);

        return (rowOffset, colOffset);
    }

    /// <summary>
    /// Branch order decides the change type, and only the first matching branch adds a change.
    /// Example: an empty first cell against a second cell holding a formula and its value is a
    /// FormulaInsert, and against a value-only cell it is a ValueInsert. Later branches catch a
    /// formula present on only one side. Two cells with no value and no formula produce nothing.
    /// </summary>
    private void CompareCells(ExcelCell? cell1, ExcelCell? cell2)
    {
        bool cell1HasValue = cell1.Value is { };
        bool cell2HasValue = cell2.Value is { };
        bool cell1HasFormula = cell1.Formula is { };
        bool cell2HasFormula = cell2.Formula is { };

        if (!cell1HasValue && cell2HasValue && !cell1HasFormula && cell2HasFormula)
        {
            _changes.Add(new FormulaInsert(cell1, cell2));
        }
        else if (!cell1HasValue && cell2HasValue)
        {
            _changes.Add(new ValueInsert(cell1, cell2));
        }
        else if (cell1HasValue && !cell2HasValue && cell1HasFormula && !cell2HasFormula)
        {
            _changes.Add(new FormulaDelete(cell1, cell2));
        }
        else if (cell1HasValue && !cell2HasValue)
        {
            _changes.Add(new ValueDelete(cell1, cell2));
        }
        else if (cell1HasFormula && !cell2HasFormula)
        {
            _changes.Add(new FormulaChangeToValue(cell1, cell2));
        }
        else if (!cell1HasFormula && cell2HasFormula)
        {
            _changes.Add(new ValueChangeToFormula(cell1, cell2));
        }
        else if (cell1.Formula is not null && !FormulaEquals(cell1, cell2, out var transformedFormula, out var modified))
        {
            _changes.Add(new FormulaEdit(cell1, cell2, transformedFormula, modified));
        }
        else if (cell1.Formula is null && cell1.Value is not null && !ValueEquals(cell1, cell2))
        {
            _changes.Add(new ValueEdit(cell1, cell2));
        }
    }

    /// <summary>
    /// If the transformer reports that it introduced a #REF! error, the formulas always count as
    /// different, even when the rewritten text matches.
    /// </summary>
    private bool FormulaEquals(ExcelCell cell1, ExcelCell cell2, out string transformedFormula, out bool modified)
    {
        // The first formula is rewritten with its own sheet name, and the result is compared to
        // the second formula by case-sensitive ordinal equality. The rewritten text is returned so
        // FormulaEdit can record it.
        transformedFormula = _formulaTransformer.Transform(cell1.Formula, cell1.Worksheet.Name, out modified);
        return !modified && transformedFormula.Equals(cell2.Formula);
    }

    private static bool ValueEquals(ExcelCell cell1, ExcelCell cell2)
    {
        // When both values are floats, we compare them with a tolerance to allow for floating point inaccuracy
        if (cell1.Value is double val1 && cell2.Value is double val2)
        {
            // Example: 1.000004 and 1.000001 count as equal, while 1.0 and 1.00002 differ.
            return Math.Abs(val1 - val2) < 0.00001;
        }
        return cell1.Value.Equals(cell2.Value);
    }

    /// <summary>
    /// A formula takes precedence over a value, and a cell with neither adds nothing. cell1 is only
    /// passed through to the change and may be null.
    /// </summary>
    private void CellInsert(ExcelCell? cell1, ExcelCell cell2)
    {
        if (cell2.Formula is not null)
        {
            _changes.Add(new FormulaInsert(cell1, cell2));
        }
        else if (cell2.Value is not null)
        {
            _changes.Add(new ValueInsert(cell1, cell2));
        }
    }

    private void CellDelete(ExcelCell cell1, ExcelCell? cell2)
    {
        if (cell1.Formula is not null)
        {
            _changes.Add(new FormulaDelete(cell1, cell2));
        }
        else if (cell1.Value is not null)
        {
            _changes.Add(new ValueDelete(cell1, cell2));
        }
    }
}
