/*
 * Bundles one comparison result and the details of both workbooks under a single Guid identifier.
 */
using BellaTro.Compare.Model;

namespace BellaTro.Compare.API.Models;

public class CompareCacheEntry
{
    public Guid Guid { get; set; }
    public ComparisonResult Result { get; set; } = null!;
    public WorkbookDetails Workbook1 { get; set; } = null!;
    public WorkbookDetails Workbook2 { get; set; } = null!;
}
