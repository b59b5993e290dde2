/*
 * Shape of the JSON returned for a comparison: the changes and differences, per-category
 * statistics and totals, and side-by-side details of the worksheets, queries and VBA modules, with
 * how the items of each kind were matched. Properties ending in 1 describe the first workbook and
 * those ending in 2 the second. Every reference-typed property starts as null under a non-null
 * annotation and must be assigned before serialization.
 */
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.API.Models;

public class CompareResponse
{
    public Guid Guid { get; set; }
    public ComparisonMode ComparisonMode { get; set; }
		
    public List<ExcelChange> Changes { get; set; } = null!;
    public List<ExcelDifference> Differences { get; set; } = null!;
    public DifferenceCollections Collections { get; set; } = null!;

    public Statistics DifferenceStatistics { get; set; } = null!;
    public Statistics ChangeStatistics { get; set; } = null!;

    /// <summary>
    /// Plain counts set by the builder; nothing here ties them to the lengths of Changes or
    /// Differences.
    /// </summary>
    public int TotalChanges { get; set; }
    public int TotalDifferences { get; set; }
    
    public WorkbookDetails Workbook1 { get; set; } = null!;
    public WorkbookDetails Workbook2 { get; set; } = null!;

    public List<WorksheetDetails> Worksheets1 { get; set; } = null!;
    public List<WorksheetDetails> Worksheets2 { get; set; } = null!;
    
    public WorkbookStructure WorkbookStructure { get; set; } = null!;
    
    public List<QueryDetails> Queries1 { get; set; } = null!;
    public List<QueryDetails> Queries2 { get; set; } = null!;
    
    public QueryStructure QueryStructure { get; set; } = null!;
    
    public List<VbaModuleDetails> VbaModules1 { get; set; } = null!;
    public List<VbaModuleDetails> VbaModules2 { get; set; } = null!;
    
    public VbaModuleStructure VbaModuleStructure { get; set; } = null!;
}


/// <summary>
/// Integer lists grouped by difference category, and in the dictionaries keyed by worksheet, VBA
/// module or query name.
/// </summary>
public class DifferenceCollections
{
    public List<int> DataDifferences { get; set; } = null!;
    public List<int> FormulaDifferences { get; set; } = null!;
    public List<int> StructureDifferences { get; set; } = null!;
    public List<int> VbaDifferences { get; set; } = null!;
    public List<int> QueryItemDifferences { get; set; } = null!;
    public List<int> WorkbookDifferences { get; set; } = null!;

    public Dictionary<string, List<int>> WorksheetDifferences { get; set; } = null!;
    public Dictionary<string, List<int>> VbaModuleDifferences { get; set; } = null!;
    public Dictionary<string, List<int>> QueryDifferences { get; set; } = null!;
}
