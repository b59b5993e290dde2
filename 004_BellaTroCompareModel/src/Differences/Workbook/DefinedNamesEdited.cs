/*
 * Describes edited defined names as one workbook difference with a fixed edit action, formula
 * category and display type.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class DefinedNamesEdited : ExcelDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;

    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.FormulaDifference;

    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.DefinedNameChanges;

    public DefinedNamesEdited(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// Singular only for exactly one change; 2 changes give "2 defined names were edited", and zero
    /// changes also take the plural.
    /// </summary>
    public override string Text => Changes.Count == 1
        ? "1 defined name was edited"
        : Changes.Count + " defined names were edited";
}
