/*
 * Describes the insertion of one empty worksheet as a structure difference shown with no change
 * details.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class EmptyWorksheetInserted : WorksheetDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyWorksheetInserted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// This internal overload passes the worksheet name to the base explicitly, while the public
    /// constructor passes only the changes.
    /// </summary>
    internal EmptyWorksheetInserted(string worksheet, IEnumerable<ExcelChange> changes) : base(worksheet, changes)
    {
    }

    /// <summary>
    /// A sheet named Summary yields "Empty worksheet 'Summary' was inserted".
    /// </summary>
    public override string Text => "Empty worksheet '" + Worksheet + "' was inserted";
}
