/*
 * Records a worksheet that moved to a different place in the workbook's sheet order, as an edit in
 * the structure category. The two indexes are stored as given and are turned into text only when
 * Value1 and Value2 are read.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in the order of worksheets within a workbook.
    /// </summary>
    public class WorksheetOrderChange(string worksheet, int indexFrom, int indexTo) : WorkbookChange(worksheet)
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
            get { return "Worksheet order change"; }
        }

        public override object Value1
        {
            // For example, indexFrom 2 gives "Position 2"; no offset is applied to the stored
            // index.
            get { return "Position " + IndexFrom.ToString(); }
        }

        public override object Value2
        {
            get { return "Position " + IndexTo.ToString(); }
        }

        public int IndexFrom { get; } = indexFrom;

        public int IndexTo { get; } = indexTo;

        public override string ToString()
        {
            return $"WorksheetOrderChange: {Worksheet}, from position {IndexFrom} to {IndexTo}";
        }
    }
}
