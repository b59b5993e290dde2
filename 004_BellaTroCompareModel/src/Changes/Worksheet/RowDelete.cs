namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents a deletion of a row within a worksheet.
/// </summary>
public class RowDelete : RowChange
{
    /// <summary>
    /// Creates a new instance of <see cref="RowDelete"/> with the specified worksheet and row index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="row">The index of the row.</param>
    public RowDelete(string worksheet, int row) : base(worksheet, row)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="RowDelete"/> with the specified worksheet and row name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rowName">The name of the row.</param>
    public RowDelete(string worksheet, string rowName) : base(worksheet, rowName)
    {
    }

    public override ChangeAction Action
    {
        // Deleting a row is reported as a structural change rather than as cell edits.
        get { return ChangeAction.Delete; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Row delete"; }
    }

    public override object? Value1
    {
        // A deleted row has no before or after value, so both are null and the location describes
        // the change.
        get { return null; }
    }

    public override object? Value2
    {
        get { return null; }
    }

    public override bool IsHidden
    {
        // Every row deletion reports itself as hidden.
        get { return true; }
    }

    public override string ToString()
    {
        // ExcelUtility turns the row index into the name shown in the worksheet.
        return "RowDelete: " + Worksheet + ", row " + ExcelUtility.GetRowName(Row);
    }
}
