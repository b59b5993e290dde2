/*
 * Workbook structure difference for worksheets whose order changed. It holds one change per moved
 * sheet and reports an Edit action.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Workbook
{
    public class WorksheetsOrderChanged : ExcelDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

        public override DisplayType DisplayType => DisplayType.WorksheetChanges;

        public WorksheetsOrderChanged(IEnumerable<ExcelChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The count of held changes picks both the noun and the verb: 1 gives "1 worksheet was
        /// reordered", 3 gives "3 worksheets were reordered".
        /// </summary>
        public override string Text => $"{(Changes.Count != 1 ? $"{Changes.Count} worksheets" : "1 worksheet")} {(Changes.Count != 1 ? "were" : "was")} reordered";
    }
}
