namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents the making visible of a column within a worksheet.
/// </summary>
public class ColumnVisible : ColumnChange
{
    /// <summary>
    /// Creates a new instance of <see cref="ColumnVisible"/> with the specified worksheet and column index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="column">The index of the column.</param>
    public ColumnVisible(string worksheet, int column) : base(worksheet, column)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColumnVisible"/> with the specified worksheet and column name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="columnName">The name of the column.</param>
    public ColumnVisible(string worksheet, string columnName) : base(worksheet, columnName)
    {
    }

    public override ChangeAction Action
    {
        // Showing a column again is an edit of its visibility state, so it uses the edit action.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Column made visible"; }
    }

    public override object Value1
    {
        // The fixed labels are the reverse of those in ColumnHidden, so the pair reads as opposite
        // edits.
        get { return "Hidden"; }
    }

    public override object Value2
    {
        get { return "Visible"; }
    }

    public override bool IsHidden
    {
        // Every instance reports itself as hidden, the same as the other column changes.
        get { return true; }
    }

    public override string ToString()
    {
        // The column index is shown as its letter name.
        return "ColumnVisible: " + Worksheet + ", column " + ExcelUtility.GetColumnName(Column);
    }
}
