/*
 * Describes an inserted worksheet with content, grouped as a data-or-formula difference and
 * displayed with its cell changes rather than with no details.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class WorksheetInserted : WorksheetDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.DataOrFormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.CellChanges;

    public WorksheetInserted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    internal WorksheetInserted(string worksheet, IEnumerable<ExcelChange> changes) : base(worksheet, changes)
    {
    }
    
    /// <summary>
    /// The text ignores the change count and names only the sheet; for example, "Worksheet 'Q2' was
    /// inserted".
    /// </summary>
    public override string Text => "Worksheet '" + Worksheet + "' was inserted";
}
