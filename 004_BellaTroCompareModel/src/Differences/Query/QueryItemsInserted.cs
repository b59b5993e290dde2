/*
 * Summarises steps added to one query as an Insert difference shown with query changes. The text
 * counts the held changes: 1 gives "1 step inserted", 4 gives "4 steps inserted".
 */
using System.Collections.Generic;

using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryItemsInserted : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Insert;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryItemsInserted(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        internal QueryItemsInserted(string query, IEnumerable<QueryChange> changes)
          : base(query, changes)
        { }

        /// <summary>
        /// Counts every change in the list, whatever its own action. An empty list gives "0 steps
        /// inserted".
        /// </summary>
        private int InsertedCount => Changes.Count;

        public override string Text => $"{(InsertedCount != 1 ? $"{InsertedCount} steps" : "1 step")} inserted";
    }
}
