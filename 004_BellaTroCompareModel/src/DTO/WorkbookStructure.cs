using Aspose.Cells;

namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// Worksheets of the two workbooks sorted into inserted (second workbook only), deleted (first
/// workbook only) and matched pairs.
/// </summary>
public class WorkbookStructure
{
    public List<Worksheet> InsertedWorksheets { get; set; }
    public List<Worksheet> DeletedWorksheets { get; set; }
    public List<(Worksheet Worksheet1, Worksheet Worksheet2)> MatchingWorksheets { get; set; }
}
