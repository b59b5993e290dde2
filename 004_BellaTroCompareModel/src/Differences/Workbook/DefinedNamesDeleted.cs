/*
 * Describes deleted defined names as one workbook difference with a fixed delete action, formula
 * category and display type, all written out with the JSON.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class DefinedNamesDeleted : ExcelDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Delete;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.FormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.DefinedNameChanges;

    public DefinedNamesDeleted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// Singular only for exactly one change; 3 changes give "3 defined names were deleted", and an
    /// empty list gives "0 defined names were deleted".
    /// </summary>
    public override string Text => Changes.Count == 1
        ? "1 defined name was deleted"
        : Changes.Count + " defined names were deleted";
}
