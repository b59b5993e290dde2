/*
 * Describes deleted empty rows as a structure delete with no change details, built from numeric or
 * string start and end rows passed straight to the base.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Worksheet;

public class EmptyRowsDeleted : RowDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyRowsDeleted(int startRow, int endRow, IEnumerable<ExcelChange> changes) : base(startRow, endRow,
        changes)
    {
    }

    internal EmptyRowsDeleted(string startRow, string endRow, IEnumerable<ExcelChange> changes) : base(startRow,
        endRow, changes)
    {
    }
    
    /// <summary>
    /// A RowCount of one reads "Empty row ... was deleted"; any other count reads "Empty rows ...
    /// were deleted".
    /// </summary>
    public override string Text => RowCount == 1
        ? "Empty row " + GetLocation() + " was deleted"
        : "Empty rows " + GetLocation() + " were deleted";
}
