/*
 * Describes the deletion of one empty worksheet as a structure difference shown with no change
 * details, naming the sheet through the inherited Worksheet value.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class EmptyWorksheetDeleted : WorksheetDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.StructureDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.NoChanges;

    public EmptyWorksheetDeleted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// This internal overload hands an explicit worksheet name to the base along with the changes,
    /// while the public constructor passes only the changes.
    /// </summary>
    internal EmptyWorksheetDeleted(string worksheet, IEnumerable<ExcelChange> changes) : base(worksheet, changes)
    {
    }

    /// <summary>
    /// For a sheet named Data the text reads "Empty worksheet 'Data' was deleted".
    /// </summary>
    public override string Text => "Empty worksheet '" + Worksheet + "' was deleted";
}
