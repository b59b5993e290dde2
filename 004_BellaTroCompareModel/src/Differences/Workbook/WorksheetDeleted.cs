/*
 * Describes a deleted worksheet that held content; unlike EmptyWorksheetDeleted, it falls in the
 * data-or-formula category and is displayed with its cell changes.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class WorksheetDeleted : WorksheetDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public WorksheetDeleted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    internal WorksheetDeleted(string worksheet, IEnumerable<ExcelChange> changes) : base(worksheet, changes)
    {
    }
    
    /// <summary>
    /// The text uses only the sheet name, however many changes are attached; for example,
    /// "Worksheet 'Q1' was deleted".
    /// </summary>
    public override string Text => "Worksheet '" + Worksheet + "' was deleted";
}
