/*
 * Summary facts about one workbook file: name, size as text, modification details, calculation
 * mode, protection and worksheet count.
 */
namespace BellaTro.Compare.API.Models;

public class WorkbookDetails
{
    public bool AutoCalculate { get; set; }
    public string? FileName { get; set; }
    public string? FileSize { get; set; }
    public DateTime? LastModified { get; set; }
    public string? LastModifiedBy { get; set; }
    /// <summary>
    /// Not nullable, unlike LastModified, so it always holds a value, DateTime.MinValue if never
    /// set.
    /// </summary>
    public DateTime LastWriteTime { get; set; }
    public bool Protected { get; set; }
    public int WorksheetCount { get; set; }
}
