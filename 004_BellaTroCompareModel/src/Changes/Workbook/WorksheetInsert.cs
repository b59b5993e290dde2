namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents inserting a worksheet into a workbook.
    /// </summary>
    public class WorksheetInsert(string worksheet) : WorkbookChange(worksheet)
    {
        /// <summary>
        /// Gets the action of the change, which is <see cref="ChangeAction.Insert"/> for inserting a worksheet.
        /// </summary>
        public override ChangeAction Action
        {
            // Adding a sheet is a structural change to the workbook.
            get { return ChangeAction.Insert; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.StructureChange; }
        }

        public override string Text
        {
            get { return "Worksheet insert"; }
        }

        public override object? Value1
        {
            // A new sheet has no before or after value; only its name is recorded.
            get { return null; }
        }

        public override object? Value2
        {
            get { return null; }
        }

        public override bool IsHidden
        {
            // Every worksheet insertion reports itself as hidden.
            get { return true; }
        }

        public override string ToString()
        {
            return "WorksheetInsert: " + Worksheet;
        }
    }
}
