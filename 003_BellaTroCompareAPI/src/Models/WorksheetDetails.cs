/*
 * Describes one worksheet: name, slug, index, visibility, protection, status and content change
 * counts.
 */
namespace BellaTro.Compare.API.Models;

public class WorksheetDetails
{
    public string Name { get; set; } = null!;
    /// <summary>
    /// WorksheetDetailsExtractor sets this to the sheet name itself.
    /// </summary>
    public string Slug { get; set; } = null!;

    public int Index { get; set; }

    public bool Hidden { get; set; }
    public bool Protected { get; set; }

    public WorksheetStatus Status { get; set; }

    /// <summary>
    /// Replaced by SetWorksheetContentStatus for matched, inserted and deleted sheets; any other
    /// sheet keeps these zero counts.
    /// </summary>
    public WorksheetContentStatus ContentStatus { get; set; } = new();
}

public class WorksheetContentStatus
{
    public int Insertions { get; set; }
    public int Edits { get; set; }
    public int Deletions { get; set; }
}
