/*
 * Workbook structure difference for worksheets that became visible. It holds one change per sheet
 * and reports an Edit action.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Workbook
{
    public class WorksheetsVisible : ExcelDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.StructureDifference;

        public override DisplayType DisplayType => DisplayType.WorksheetChanges;

        public WorksheetsVisible(IEnumerable<ExcelChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The count picks the noun and the verb: 1 gives "1 worksheet was made visible", 2 gives
        /// "2 worksheets were made visible".
        /// </summary>
        public override string Text => $"{(Changes.Count != 1 ? $"{Changes.Count} worksheets" : "1 worksheet")} {(Changes.Count != 1 ? "were" : "was")} made visible";
    }
}
