namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents an insertion of a row within a worksheet.
/// </summary>
public class RowInsert : RowChange
{
    /// <summary>
    /// Creates a new instance of <see cref="RowInsert"/> with the specified worksheet and row index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="row">The index of the row.</param>
    public RowInsert(string worksheet, int row) : base(worksheet, row)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="RowInsert"/> with the specified worksheet and row name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="rowName">The name of the row.</param>
    public RowInsert(string worksheet, string rowName) : base(worksheet, rowName)
    {
    }

    public override ChangeAction Action
    {
        // Inserting a row is reported as a structural change, not as separate cell edits.
        get { return ChangeAction.Insert; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Row insert"; }
    }

    public override object? Value1
    {
        // An inserted row has no value of its own, so both sides are null.
        get { return null; }
    }

    public override object? Value2
    {
        get { return null; }
    }

    public override bool IsHidden
    {
        // Every row insertion reports itself as hidden.
        get { return true; }
    }

    public override string ToString()
    {
        // The row index is shown by its display name.
        return "RowInsert: " + Worksheet + ", row " + ExcelUtility.GetRowName(Row);
    }
}
