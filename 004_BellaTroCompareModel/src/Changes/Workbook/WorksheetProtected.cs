/*
 * Records a worksheet that became protected, as an edit in the structure category. Only the sheet
 * name is stored. The before and after values are the fixed texts Unprotected and Protected, the
 * reverse of WorksheetUnprotected.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in a workbook where a worksheet is protected.
    /// </summary>
    public class WorksheetProtected(string worksheet) : WorkbookChange(worksheet)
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
            get { return "Worksheet made protected"; }
        }

        /// <summary>
        /// Constant, because the record carries no protection details beyond the sheet name.
        /// </summary>
        public override object Value1
        {
            get { return "Unprotected"; }
        }

        public override object Value2
        {
            get { return "Protected"; }
        }

        public override string ToString()
        {
            return "WorksheetProtected: " + Worksheet;
        }
    }
}
