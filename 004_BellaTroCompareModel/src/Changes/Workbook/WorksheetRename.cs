/*
 * Records a worksheet renamed between versions, as an edit in the structure category.
 * WorkbookChange receives the new name, while Value1 and Value2 keep the old and new names.
 * ToString prints these two names with an arrow, and IsHidden returns true.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in the workbook where a worksheet is renamed.
    /// </summary>
    public class WorksheetRename(string worksheet1, string worksheet2) : WorkbookChange(worksheet2)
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
            get { return "Worksheet rename"; }
        }

        public override object Value1 { get; } = worksheet1;

        public override object Value2 { get; } = worksheet2;

        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return $"WorksheetRename: {Value1} => {Value2}";
        }
    }
}
