namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents the making visible of a row within a worksheet.
/// </summary>
public class RowVisible : RowChange
{
    /// <summary>
    /// Creates a new instance of <see cref="RowVisible"/> with the specified worksheet and row index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="row">The index of the row.</param>
    public RowVisible(string worksheet, int row) : base(worksheet, row)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="RowVisible"/> with the specified worksheet and row name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rowName">The name of the row.</param>
    public RowVisible(string worksheet, string rowName) : base(worksheet, rowName)
    {
    }

    public override ChangeAction Action
    {
        // Showing a row again is an edit of its visibility state.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Row made visible"; }
    }

    public override object Value1
    {
        // These labels are the reverse of those in RowHidden.
        get { return "Hidden"; }
    }

    public override object Value2
    {
        get { return "Visible"; }
    }

    public override bool IsHidden
    {
        // Always hidden, like the other row changes.
        get { return true; }
    }

    public override string ToString()
    {
        // The row index is turned into its display name for the text.
        return "RowVisible: " + Worksheet + ", row " + ExcelUtility.GetRowName(Row);
    }
}
