/*
 * Counts worksheets made hidden as one workbook-level edit in the structure category, displayed as
 * worksheet changes rather than tied to a single sheet.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class WorksheetsHidden : ExcelDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.WorksheetChanges;

    public WorksheetsHidden(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }
    
    /// <summary>
    /// Singular only for exactly one change; 2 changes give "2 worksheets were made hidden".
    /// </summary>
    public override string Text => Changes.Count == 1
        ? "1 worksheet was made hidden"
        : Changes.Count + " worksheets were made hidden";
}
