namespace BellaTro.Compare.Model.Changes.Vba;

/// <summary>
/// Represents an insertion of a line of VBA code in a module.
/// </summary>
public class VbaCodeLineInsert(string module, string code, int lineNumber, int diffIndex) : VbaCodeChange(module, null, code, null, lineNumber, diffIndex)
{
    // Added for unit testing
    internal VbaCodeLineInsert(string module, string code, int lineNumber) : this(module, code, lineNumber, 0)
    {

    }

    public override ChangeAction Action
    {
        // The base receives only the new code and line number; the before side is null.
        get { return ChangeAction.Insert; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.VbaChange; }
    }

    public override string Text
    {
        get { return "VBA code insert"; }
    }

    public override string ToString()
    {
        // Only LineNumber2 is printed because an inserted line exists only in the second version.
        return $"{nameof(VbaCodeLineInsert)}, {Module}: line {LineNumber2} diffIndex: {DiffIndex}";
    }
}
