/*
 * Describes one VBA module in a compared workbook with its name, slug, status and type, and counts
 * of inserted, edited and deleted content.
 */
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.API.Models;

public class VbaModuleDetails
{
    public string Name { get; set; } = null!;

    public string Slug { get; set; } = null!;

    public VbaModuleStatus Status { get; set; }

    /// <summary>
    /// Starts as a non-null counter with every count at zero, so a module without content changes
    /// still has a value.
    /// </summary>
    public VbaModuleContentStatus ContentStatus { get; set; } = new();

    public VbaModuleType Type { get; set; }
}

public class VbaModuleContentStatus
{
    public int Insertions { get; set; }
    public int Edits { get; set; }
    public int Deletions { get; set; }
}
