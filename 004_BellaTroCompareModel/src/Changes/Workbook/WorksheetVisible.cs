namespace BellaTro.Compare.Model.Changes.Workbook;

/// <summary>
/// Represents a change in the workbook where a worksheet is made visible.
/// </summary>
public class WorksheetVisible(string worksheet, bool wasVeryHidden) : WorkbookChange(worksheet)
{
    /// <summary>
    /// Initializes a new instance of the <see cref="WorksheetVisible"/> class.
    /// </summary>
    /// <param name="worksheet">The worksheet that is visible.</param>
    public WorksheetVisible(string worksheet) : this(worksheet, false)
    {
    }

    /// <summary>
    /// Gets a value indicating whether the worksheet was very hidden.
    /// </summary>
    public bool VeryHidden { get; } = wasVeryHidden;

    public override ChangeAction Action
    {
        // Making a sheet visible is an edit of its visibility state.
        get { return ChangeAction.Edit; }
    }

    public override ChangeCategory Category
    {
        get { return ChangeCategory.StructureChange; }
    }

    public override string Text
    {
        get { return "Worksheet made visible"; }
    }

    public override object Value1
    {
        // The before label shows which hidden level the sheet left, for example "Very Hidden" when
        // wasVeryHidden was true.
        get { return (!VeryHidden ? "Hidden" : "Very Hidden"); }
    }

    public override object Value2
    {
        // After this change the sheet is always shown as visible.
        get { return "Visible"; }
    }

    public override string ToString()
    {
        return "WorksheetVisible: " + Worksheet;
    }
}
