namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// Hashes of the cells of one worksheet, used to line up its rows and columns with another sheet.
/// CellHashes is indexed [row, column] over CellRange; an empty cell hashes to 0, and a row or
/// column hash is 0 only when all its cells are empty. CellRange is null for an empty sheet.
/// </summary>
public class WorksheetData
{
    public CellRange? CellRange { get; set; }
    public uint[,] CellHashes { get; set; }
    public uint[] RowHashes { get; set; }
    public uint[] ColumnHashes { get; set; }
    public List<int> NonEmptyRows { get; set; }
    public List<int> NonEmptyColumns { get; set; }
}
