using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference in or of one VBA module. The module is that of the first change unless it is
/// given.
/// </summary>
public abstract class VbaDifference : ExcelDifference
{
    public string? Module { get; }

    protected VbaDifference(IEnumerable<VbaChange> changes) : base(changes)
    {
        Module = Changes.OfType<VbaChange>().FirstOrDefault()?.Module;
    }

    internal VbaDifference(string module, IEnumerable<VbaChange> changes) : base(changes)
    {
        Module = module;
    }
}
