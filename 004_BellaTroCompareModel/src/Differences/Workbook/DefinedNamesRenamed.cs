/*
 * Describes renamed defined names as one workbook difference; its action, category and display
 * type match DefinedNamesEdited, so those three values cannot tell the two apart and only the type
 * and Text differ.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class DefinedNamesRenamed : ExcelDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Edit;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.FormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.DefinedNameChanges;

    public DefinedNamesRenamed(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// Singular only for exactly one change; 4 changes give "4 defined names were renamed".
    /// </summary>
    public override string Text => Changes.Count == 1
        ? "1 defined name was renamed"
        : Changes.Count + " defined names were renamed";
}
