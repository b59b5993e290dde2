namespace BellaTro.Compare.Model.Changes.Vba;

/// <summary>
/// Represents a change to a line of VBA code in a module.
/// </summary>
public class VbaCodeLineEdit(string module, string code1, string code2, int lineNumber1, int lineNumber2, int diffIndex) : VbaCodeChange(module, code1, code2, lineNumber1, lineNumber2, diffIndex)
{
    // Added for unit testing
    internal VbaCodeLineEdit(string module, string code1, string code2, int lineNumber1, int lineNumber2) : this(module, code1, code2, lineNumber1, lineNumber2, 0)
    {

    }

    public override ChangeAction Action
    {
        // The line may sit at different numbers in the two versions, so both numbers are kept.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.VbaChange; }
    }

    public override string Text
    {
        get { return "VBA code edit"; }
    }

    public override string ToString()
    {
        // Both line numbers are printed because the edited line can move between versions.
        return $"{nameof(VbaCodeLineEdit)}, {Module}: line {LineNumber1} and {LineNumber2} diffIndex: {DiffIndex}";
    }
}
