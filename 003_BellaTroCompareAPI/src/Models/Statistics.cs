/*
 * Holds insert, edit and delete counts for each comparison category: data, formula, structure, VBA
 * and query.
 */
namespace BellaTro.Compare.API.Models;

public class Statistics
{
    public StatisticsCount Data { get; set; } = null!;
    public StatisticsCount Formula { get; set; } = null!;
    public StatisticsCount Structure { get; set; } = null!;

    public StatisticsCount Vba { get; set; } = null!;

    public StatisticsCount Query { get; set; } = null!;
}

/// <summary>
/// One category's tally; each count is zero until it is set.
/// </summary>
public class StatisticsCount
{
    public int Insertions { get; set; }
    public int Edits { get; set; }
    public int Deletions { get; set; }
}
