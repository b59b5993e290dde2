/*
 * Describes one query in a compared workbook: name, slug, connection, status, type and group, an
 * optional formula and item map, and counts of inserted, edited and deleted content.
 */
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.API.Models;

public class QueryDetails
{
    public string Name { get; set; } = null!;

    public string Slug { get; set; } = null!;

    public string? ConnectionName { get; set; }

    public QueryStatus Status { get; set; }

    public Dictionary<string, string>? QueryItems { get; set; } 

    /// <summary>
    /// Starts as a non-null counter with every count at zero.
    /// </summary>
    public QueryContentStatus ContentStatus { get; set; } = new();

    public string? Formula { get; set; }

    public QueryType Type { get; set; }
    public string? Group { get; set; }
}

public class QueryContentStatus
{
    public int Insertions { get; set; }
    public int Edits { get; set; }
    public int Deletions { get; set; }
}
