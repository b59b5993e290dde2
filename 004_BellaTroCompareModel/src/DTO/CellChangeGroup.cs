using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.DTO;

/// <summary>
/// Neighbouring cell changes of one type. The type and action are those of the first change
/// added; the start and end rows and columns bound all changes added.
/// </summary>
public class CellChangeGroup
{
    public List<CellChange> Changes { get; } = new();

    public ChangeType Type => Changes[0].Type;
    public ChangeAction Action => Changes[0].Action;

    public int StartRow => Changes.Min(x => x.Row);
    public int StartColumn => Changes.Min(x => x.Column);
    public int EndRow => Changes.Max(x => x.Row);
    public int EndColumn => Changes.Max(x => x.Column);

    public void Add(CellChange change)
    {
        Changes.Add(change);
    }
}
