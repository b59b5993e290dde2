/*
 * Names of inserted and deleted worksheets and the matched name pairs, as filled by
 * WorksheetDetailsExtractor.GetWorkbookStructure.
 */
namespace BellaTro.Compare.API.Models;

public class WorkbookStructure
{
    public List<string> InsertedWorksheets { get; set; } = null!;
    public List<string> DeletedWorksheets { get; set; } = null!;

    public List<MatchingWorksheet> MatchingWorksheets { get; set; } = null!;
}

public class MatchingWorksheet
{
    /// <summary>
    /// Name1 is the sheet's name in the first workbook and Name2 its name in the second; a renamed
    /// sheet gives two different names.
    /// </summary>
    public string Name1 { get; set; } = null!;
    public string Name2 { get; set; } = null!;
}
