using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Model;

/// <summary>
/// Everything one comparison found: how the two workbooks were paired, the changes, and the
/// differences that group them. AllChanges and AllDifferences list every item by its Id.
/// </summary>
public class ComparisonResult
{
    public ComparisonMode ComparisonMode { get; set; }

    public WorkbookStructure WorkbookStructure { get; set; }
    /// <summary>
    /// Keyed by the name of the worksheet in the second workbook.
    /// </summary>
    public Dictionary<string, WorksheetStructure> WorksheetStructure { get; set; }
    public QueryStructure QueryStructure { get; set; }
    public VbaModuleStructure VbaModuleStructure { get; set; }

    public List<WorkbookChange> WorkbookChanges { get; set; }
    public List<WorksheetChange> WorksheetChanges { get; set; }
    public Dictionary<string, List<CellChange>> CellChanges { get; set; }
    public Dictionary<string, List<QueryItemChange>> QueryChanges { get; set; }
    public Dictionary<string, List<VbaCodeChange>> VbaChanges { get; set; }

    public List<ExcelDifference> WorkbookDifferences { get; set; }
    public Dictionary<string, List<ExcelDifference>> WorksheetDifferences { get; set; }
    public Dictionary<string, List<ExcelDifference>> QueryDifferences { get; set; }
    public Dictionary<string, List<ExcelDifference>> VbaModuleDifferences { get; set; }

    public List<ExcelChange> AllChanges => WorkbookChanges
        .Cast<ExcelChange>()
        .Concat(WorksheetChanges)
        .Concat(CellChanges.Values.SelectMany(x => x))
        .Concat(QueryChanges.Values.SelectMany(x => x))
        .Concat(VbaChanges.Values.SelectMany(x => x))
        .OrderBy(x => x.Id)
        .ToList();

    public List<ExcelDifference> AllDifferences => WorkbookDifferences
        .Concat(WorksheetDifferences.Values.SelectMany(x => x))
        .Concat(QueryDifferences.Values.SelectMany(x => x))
        .Concat(VbaModuleDifferences.Values.SelectMany(x => x))
        .OrderBy(x => x.Id)
        .ToList();

    public int TotalChanges => AllChanges.Count;

    public int TotalDifferences => AllDifferences.Count;
}
