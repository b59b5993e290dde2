using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference over a run of code lines in one module, StartLineNumber to EndLineNumber.
/// </summary>
public abstract class VbaCodeDifference : VbaDifference
{
    public int StartLineNumber { get; }
    public int EndLineNumber { get; }

    protected VbaCodeDifference(int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes) : base(changes)
    {
        StartLineNumber = startLineNumber;
        EndLineNumber = endLineNumber;
    }

    internal VbaCodeDifference(string module, int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes) : base(module, changes)
    {
        StartLineNumber = startLineNumber;
        EndLineNumber = endLineNumber;
    }
}
