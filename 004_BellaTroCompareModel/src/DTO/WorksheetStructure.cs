namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// How the rows and columns of a matched pair of worksheets line up. Inserted rows and columns are
/// indices of the second sheet, deleted and changed ones of the first, all 0-based. AlignedCells
/// pairs cell names of the first sheet with those of the second. A CellRange is null for an empty
/// sheet.
/// </summary>
public class WorksheetStructure
{
    public string SheetName1 { get; set; }
    public string SheetName2 { get; set; }
    public CellRange? CellRange1 { get; set; }
    public CellRange? CellRange2 { get; set; }
    public List<(string, string)> AlignedCells { get; set; }
    public List<int> InsertedRows { get; set; }
    public List<int> InsertedColumns { get; set; }
    public List<int> ChangedRows { get; set; }
    public List<int> ChangedColumns { get; set; }
    public List<int> DeletedRows { get; set; }
    public List<int> DeletedColumns { get; set; }
}
