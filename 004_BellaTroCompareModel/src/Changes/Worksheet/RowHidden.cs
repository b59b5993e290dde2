namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents the hiding of a row within a worksheet.
/// </summary>
public class RowHidden : RowChange
{
    /// <summary>
    /// Creates a new instance of <see cref="RowHidden"/> with the specified worksheet and row index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="row">The index of the row.</param>
    public RowHidden(string worksheet, int row) : base(worksheet, row)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="RowHidden"/> with the specified worksheet and row name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rowName">The name of the row.</param>
    public RowHidden(string worksheet, string rowName) : base(worksheet, rowName)
    {
    }

    public override ChangeAction Action
    {
        // Hiding a row is an edit of its visibility, so it uses the edit action rather than
        // delete.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Row made hidden"; }
    }

    public override object Value1
    {
        // The fixed labels let the visibility switch show as an old-to-new value pair.
        get { return "Visible"; }
    }

    public override object Value2
    {
        get { return "Hidden"; }
    }

    public override bool IsHidden
    {
        // Always hidden, like the other row changes.
        get { return true; }
    }

    public override string ToString()
    {
        // The row index is turned into its display name through ExcelUtility.
        return "RowHidden: " + Worksheet + ", row " + ExcelUtility.GetRowName(Row);
    }
}
