/*
 * Workbook structure difference for worksheets that gained protection. It holds one change per
 * sheet and reports an Edit action.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Workbook
{
    public class WorksheetsProtected : ExcelDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

        public override DisplayType DisplayType => DisplayType.WorksheetChanges;

        public WorksheetsProtected(IEnumerable<ExcelChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The count picks the noun and the verb: 1 gives "1 worksheet was made protected", 2 gives
        /// "2 worksheets were made protected".
        /// </summary>
        public override string Text => $"{(Changes.Count != 1 ? $"{Changes.Count} worksheets" : "1 worksheet")} {(Changes.Count != 1 ? "were" : "was")} made protected";
    }
}
