/*
 * Records a formula added to a cell, as an insert in the formula category. Both constructors set
 * Value1 to null and put the new formula in Value2, the mirror of the delete record, and ToString
 * prints only that new formula.
 */
namespace BellaTro.Compare.Model.Changes.Cell
{
    /// <summary>
    /// Represents an insertion of a formula in a cell within a worksheet.
    /// </summary>
    public class FormulaInsert : CellChange
    {
        // Added for unit testing
        internal FormulaInsert(string worksheet, string cell, string formula) : base(worksheet, cell)
        {
            Value1 = null;
            Value2 = formula;
        }

        public FormulaInsert(ExcelCell cell1, ExcelCell cell2) : base(cell1, cell2)
        {
            Value1 = null;
            // Only the second cell is read; the first is passed on only to the base constructor.
            Value2 = cell2.Formula;
        }

        public override ChangeAction Action
        {
            get { return ChangeAction.Insert; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.FormulaChange; }
        }

        public override string Text
        {
            get { return "Formula insert"; }
        }

        public override object? Value1 { get; }

        public override object? Value2 { get; }

        public override string ToString()
        {
            return $"{nameof(FormulaInsert)}, {Location}: {Value2}";
        }
    }
}
