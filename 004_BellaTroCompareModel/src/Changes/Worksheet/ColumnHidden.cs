namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents the hiding of a column within a worksheet.
/// </summary>
public class ColumnHidden : ColumnChange
{
    /// <summary>
    /// Creates a new instance of <see cref="ColumnHidden"/> with the specified worksheet and column index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="column">The index of the column.</param>
    public ColumnHidden(string worksheet, int column) : base(worksheet, column)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColumnHidden"/> with the specified worksheet and column name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="columnName">The name of the column.</param>
    public ColumnHidden(string worksheet, string columnName) : base(worksheet, columnName)
    {
    }

    public override ChangeAction Action
    {
        // Hiding a column is an edit of an existing column, not an insert or delete, so it uses
        // the edit action.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Column made hidden"; }
    }

    public override object Value1
    {
        // Before and after values are fixed labels so the visibility switch reads as an ordinary
        // old-to-new edit.
        get { return "Visible"; }
    }

    public override object Value2
    {
        get { return "Hidden"; }
    }

    public override bool IsHidden
    {
        // Always hidden, whatever the column or sheet involved.
        get { return true; }
    }

    public override string ToString()
    {
        // The column index is shown as its letter name through ExcelUtility.
        return "ColumnHidden: " + Worksheet + ", column " + ExcelUtility.GetColumnName(Column);
    }
}
