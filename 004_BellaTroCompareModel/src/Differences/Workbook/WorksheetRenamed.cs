/*
 * Describes a worksheet rename as a structure edit with no change details, taking the names shown
 * from its first change rather than from Worksheet.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class WorksheetRenamed : WorksheetDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public WorksheetRenamed(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    internal WorksheetRenamed(string worksheet, IEnumerable<ExcelChange> changes) : base(worksheet, changes)
    {
    }

    /// <summary>
    /// Needs at least one change, since it reads Changes[0]; with Value1 "Old" and Value2 "New" it
    /// gives "Worksheet 'Old' was renamed to 'New'", and any later changes are not shown.
    /// </summary>
    public override string Text => "Worksheet '" + Changes[0].Value1 + "' was renamed to '" + Changes[0].Value2 + "'";
}
