/*
 * Records a worksheet that became unprotected, as an edit in the structure category. Only the
 * sheet name is stored. The before and after values are the fixed texts Protected and Unprotected,
 * the reverse of WorksheetProtected.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in a workbook where a worksheet is made unprotected.
    /// </summary>
    public class WorksheetUnprotected(string worksheet) : WorkbookChange(worksheet)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Edit; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.StructureChange; }
        }

        public override string Text
        {
            get { return "Worksheet made unprotected"; }
        }

        /// <summary>
        /// Constant, because the record carries no protection details beyond the sheet name.
        /// </summary>
        public override object Value1
        {
            get { return "Protected"; }
        }

        public override object Value2
        {
            get { return "Unprotected"; }
        }

        public override string ToString()
        {
            return "WorksheetUnprotected: " + Worksheet;
        }
    }
}
