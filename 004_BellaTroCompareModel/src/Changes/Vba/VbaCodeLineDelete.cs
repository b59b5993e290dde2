namespace BellaTro.Compare.Model.Changes.Vba;

/// <summary>
/// Represents a deletion line of VBA code within a VBA module.
/// </summary>
public class VbaCodeLineDelete(string module, string code, int lineNumber, int diffIndex) : VbaCodeChange(module, code, null, lineNumber, null, diffIndex)
{
    // Added for unit testing
    internal VbaCodeLineDelete(string module, string code, int lineNumber) : this(module, code, lineNumber, 0)
    {

    }

    public override ChangeAction Action
    {
        // The base receives only the old code and line number; the after side is null.
        get { return ChangeAction.Delete; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.VbaChange; }
    }

    public override string Text
    {
        get { return "VBA code delete"; }
    }

    public override string ToString()
    {
        // Only LineNumber1 is printed because a deleted line exists only in the first version.
        return $"{nameof(VbaCodeLineDelete)}, {Module}: line {LineNumber1} diffIndex: {DiffIndex}";
    }
}
