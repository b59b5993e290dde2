namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// One run of changed rows or columns: the indices from the first sheet and from the second.
/// </summary>
public class DiffSegment
{
    public List<int> List1 { get; set; }
    public List<int> List2 { get; set; }
}
