/*
 * Records a worksheet removed from a workbook, as a delete in the structure category. Only the
 * sheet name goes to WorkbookChange. Both values are null, and ToString prefixes the sheet name.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in the workbook where a worksheet is deleted.
    /// </summary>
    public class WorksheetDelete(string worksheet) : WorkbookChange(worksheet)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Delete; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.StructureChange; }
        }

        public override string Text
        {
            get { return "Worksheet delete"; }
        }

        public override object? Value1
        {
            get { return null; }
        }

        public override object? Value2
        {
            get { return null; }
        }

        /// <summary>
        /// Fixed at true, as in WorksheetInsert, so this record carries no values to display.
        /// </summary>
        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return "WorksheetDelete: " + Worksheet;
        }
    }
}
