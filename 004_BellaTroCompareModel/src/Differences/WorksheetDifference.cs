using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// A difference inside or of one worksheet. The worksheet is that of the first change unless it is
/// given.
/// </summary>
public abstract class WorksheetDifference : ExcelDifference
{
    public string Worksheet { get; }

    protected WorksheetDifference(IEnumerable<ExcelChange> changes) : base(changes)
    {
        Worksheet = Changes.FirstOrDefault()?.Worksheet;
    }

    internal WorksheetDifference(string worksheet, IEnumerable<ExcelChange> changes) : base(changes)
    {
        Worksheet = worksheet;
    }

    /// <summary>
    /// Where in the worksheet the difference is, as the worksheet names it: a cell such as "B3",
    /// a range such as "B3:C5", rows such as "3:5" or columns such as "B:D". A whole worksheet
    /// gives its name.
    /// </summary>
    public virtual string GetLocation()
    {
        return Worksheet;
    }
}
