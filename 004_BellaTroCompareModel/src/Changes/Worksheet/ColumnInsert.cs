namespace BellaTro.Compare.Model.Changes.Worksheet;

/// <summary>
/// Represents an insertion of a column within a worksheet.
/// </summary>
public class ColumnInsert : ColumnChange
{
    /// <summary>
    /// Creates a new instance of <see cref="ColumnInsert"/> with the specified worksheet and column index.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="column">The index of the column.</param>
    public ColumnInsert(string worksheet, int column) : base(worksheet, column)
    {
    }

    /// <summary>
    /// Creates a new instance of <see cref="ColumnInsert"/> with the specified worksheet and column name.
    /// </summary>
    /// <param name="worksheet">The worksheet.</param>
    /// <param name="columnName">The name of the column.</param>
    public ColumnInsert(string worksheet, string columnName) : base(worksheet, columnName)
    {
    }

    public override ChangeAction Action
    {
        // Inserting a column is reported as a structural change, not as a set of cell edits.
        get { return ChangeAction.Insert; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Column insert"; }
    }

    public override object? Value1
    {
        // An inserted column has no old or new value of its own, so both sides are null.
        get { return null; }
    }

    public override object? Value2
    {
        get { return null; }
    }

    public override bool IsHidden
    {
        // Every column insertion reports itself as hidden.
        get { return true; }
    }

    public override string ToString()
    {
        // The index is turned into the column's letter name for readable output.
        return "ColumnInsert: " + Worksheet + ", column " + ExcelUtility.GetColumnName(Column);
    }
}
