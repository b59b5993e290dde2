/*
 * Describes inserted defined names as one workbook difference with a fixed insert action, formula
 * category and display type.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Workbook;

public class DefinedNamesInserted : ExcelDifference
{
    [JsonInclude]
    public override ChangeAction Action => ChangeAction.Insert;
    [JsonInclude]
    public override DifferenceCategory Category => DifferenceCategory.FormulaDifference;
    [JsonInclude]
    public override DisplayType DisplayType => DisplayType.DefinedNameChanges;

    public DefinedNamesInserted(IEnumerable<ExcelChange> changes) : base(changes)
    {
    }

    /// <summary>
    /// Singular only for exactly one change; zero changes give "0 defined names were inserted", and
    /// 5 give "5 defined names were inserted".
    /// </summary>
    public override string Text => Changes.Count == 1
        ? "1 defined name was inserted"
        : Changes.Count + " defined names were inserted";
}
