/*
 * Records a cell formula that differs between the two versions, as an edit in the formula
 * category. The public constructor takes both formulas from the cells. It also keeps two extras
 * the caller computes: a transformed formula and a flag for an introduced reference error. The
 * test constructors leave TransformedFormula null, and the four-argument one sets the flag to
 * false.
 */
namespace BellaTro.Compare.Model.Changes.Cell;

/// <summary>
/// Represents an edit of a formula entered in a cell.
/// </summary>
public class FormulaEdit : CellChange
{
    // Added for unit testing
    internal FormulaEdit(string worksheet, string cell, string value1, string value2) : this(worksheet, cell, value1, value2, false)
    {

    }

    internal FormulaEdit(string worksheet, string cell, string value1, string value2, bool refErrorIntroduced) : base(worksheet, cell)
    {
        Value1 = value1;
        Value2 = value2;
        RefErrorIntroduced = refErrorIntroduced;
    }

    public FormulaEdit(ExcelCell cell1, ExcelCell cell2, string? transformedFormula, bool refErrorIntroduced) : base(cell1, cell2)
    {
        Value1 = cell1.Formula;
        Value2 = cell2.Formula;
        TransformedFormula = transformedFormula;
        RefErrorIntroduced = refErrorIntroduced;
    }

    public override ChangeAction Action
    {
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.FormulaChange; }
    }

    public override string Text
    {
        get { return "Formula edit"; }
    }

    public override object? Value1 { get; }

    public override object? Value2 { get; }

    public string? TransformedFormula { get; }

    /// <summary>
    /// Supplied by the caller; this class does not work it out from the formulas.
    /// </summary>
    public bool RefErrorIntroduced { get; }

    public override string ToString()
    {
        return $"{nameof(FormulaEdit)}, {Location}: {Value1} => {Value2}";
    }
}
