namespace BellaTro.Compare.Model.Changes.Workbook;

/// <summary>
/// Represents a change in the workbook where a worksheet is made hidden.
/// </summary>
public class WorksheetHidden(string worksheet, bool isVeryHidden) : WorkbookChange(worksheet)
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WorksheetHidden"/> class.
    /// </summary>
    /// <param name="worksheet">The worksheet that is hidden.</param>
    public WorksheetHidden(string worksheet) : this(worksheet, false)
    {
    }

    /// <summary>
    /// Gets a value indicating whether the worksheet is very hidden.
    /// </summary>
    public bool VeryHidden { get; } = isVeryHidden;

    public override ChangeAction Action
    {
        // Hiding a sheet is an edit of its visibility state.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Worksheet made hidden"; }
    }

    public override object Value1
    {
        // Before this change the sheet was visible, so the before label is fixed.
        get { return "Visible"; }
    }

    public override object Value2
    {
        // The after label tells the two hidden levels apart, for example "Very Hidden" when
        // isVeryHidden was true.
        get { return (!VeryHidden ? "Hidden" : "Very Hidden"); }
    }

    public override string ToString()
    {
        return "WorksheetHidden: " + Worksheet;
    }
}
