/*
 * Workbook structure difference for worksheets that lost protection. It holds one change per sheet
 * and reports an Edit action.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Workbook
{
    public class WorksheetsUnprotected : ExcelDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

        public override DisplayType DisplayType => DisplayType.WorksheetChanges;

        public WorksheetsUnprotected(IEnumerable<ExcelChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The count picks the noun and the verb: 1 gives "1 worksheet was made unprotected", 5
        /// gives "5 worksheets were made unprotected".
        /// </summary>
        public override string Text => $"{(Changes.Count != 1 ? $"{Changes.Count} worksheets" : "1 worksheet")} {(Changes.Count != 1 ? "were" : "was")} made unprotected";
    }
}
