/*
 * Records a formula removed from a cell, as a delete in the formula category. Both constructors
 * keep the removed formula in Value1 and set Value2 to null, so ToString shows only the old
 * formula at the cell's location.
 */
namespace BellaTro.Compare.Model.Changes.Cell;

/// <summary>
/// Represents a deletion of a formula from a cell within a worksheet.
/// </summary>
public class FormulaDelete : CellChange
{
    // Added for unit testing
    internal FormulaDelete(string worksheet, string cell, string formula) : base(worksheet, cell)
    {
        Value1 = formula;
        Value2 = null;
    }

    public FormulaDelete(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
    {
        Value1 = cell1.Formula;
        // Nothing is read from the second cell here; it is passed on only to the base constructor.
        Value2 = null;
    }

    public override ChangeAction Action
    {
        get { return ChangeAction.Delete; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.FormulaChange; }
    }

    public override string Text
    {
        get { return "Formula delete"; }
    }

    public override object? Value1 { get; }

    public override object? Value2 { get; }

    public override string ToString()
    {
        return $"{nameof(FormulaDelete)}, {Location}: {Value1}";
    }
}
