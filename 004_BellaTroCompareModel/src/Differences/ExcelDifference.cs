using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

/// <summary>
/// Represents a difference between two versions of an Excel document: a group of related changes
/// shown as one item.
/// </summary>
public abstract class ExcelDifference : ICountable
{
    /// <summary>
    /// Gets the ID of this difference
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// The action taking place, insert, edit or delete
    /// </summary>
    public abstract ChangeAction Action { get; }

    public abstract DifferenceCategory Category { get; }

    public abstract DisplayType DisplayType { get; }

    /// <summary>
    /// The sentence that describes the difference.
    /// </summary>
    public abstract string Text { get; }

    /// <summary>
    /// The changes grouped in this difference, copied when the difference is made.
    /// </summary>
    public List<ExcelChange> Changes { get; }

    /// <summary>
    /// Returns the data needed to create a link from a difference to the old version of the document in Excel.
    /// </summary>
    public string[] LinkToExcel1 { get; set; }

    /// <summary>
    /// Returns the data needed to create a link from a difference to the new version of the document in Excel.
    /// </summary>
    public string[] LinkToExcel2 { get; set; }

    /// <summary>
    /// A data-or-formula difference counts as a data difference when it holds a data change and as
    /// a formula difference when it holds a formula change, so it may count as both.
    /// </summary>
    public bool IsDataDifference => Category == DifferenceCategory.DataDifference
                                    || (Category == DifferenceCategory.DataOrFormulaDifference && Changes.Any(x => x.IsDataChange));
    public bool IsFormulaDifference => Category == DifferenceCategory.FormulaDifference
                                       || (Category == DifferenceCategory.DataOrFormulaDifference && Changes.Any(x => x.IsFormulaChange));
    public bool IsStructureDifference => Category == DifferenceCategory.StructureDifference;
    public bool IsQueryDifference => Category == DifferenceCategory.QueryDifference;
    public bool IsVbaDifference => Category == DifferenceCategory.VbaDifference;

    /// <summary>
    /// The type shared by all changes, or null when they differ.
    /// </summary>
    [JsonIgnore]
    public ChangeType? ChangesType
    {
        get
        {
            var types = Changes.Select(x => x.Type).Distinct().ToList();
            return types.Count == 1 ? types[0] : null;
        }
    }

    /// <summary>
    /// The changes are materialised here, so a lazy sequence is read exactly once.
    /// </summary>
    protected ExcelDifference(IEnumerable<ExcelChange> changes)
    {
        Changes = changes.ToList();
    }

    /// <summary>
    /// Names what the cell changes hold: "Value" or "Formula", or "Value and formula" when both
    /// occur; plural when there is more than one change, e.g. "Values".
    /// </summary>
    protected string GetLabel()
    {
        var hasData = Changes.Any(x => x.IsDataChange);
        var hasFormula = Changes.Any(x => x.IsFormulaChange);
        var plural = Changes.Count != 1;
        if (hasData && hasFormula)
        {
            return plural ? "Values and formulas" : "Value and formula";
        }
        if (hasFormula)
        {
            return plural ? "Formulas" : "Formula";
        }
        return plural ? "Values" : "Value";
    }

    public override string ToString()
    {
        return $"{GetType().Name}: {Text}";
    }
}
