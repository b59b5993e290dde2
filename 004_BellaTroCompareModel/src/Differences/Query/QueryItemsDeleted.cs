/*
 * Summarises steps removed from one query as a Delete difference shown with query changes. The
 * text counts the held changes: 1 gives "1 step deleted", 3 gives "3 steps deleted".
 */
using System.Collections.Generic;

using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryItemsDeleted : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Delete;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryItemsDeleted(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        internal QueryItemsDeleted(string query, IEnumerable<QueryChange> changes)
          : base(query, changes)
        { }

        /// <summary>
        /// Counts every change in the list, whatever its own action. An empty list gives "0 steps
        /// deleted".
        /// </summary>
        private int DeletedCount => Changes.Count;

        public override string Text => $"{(DeletedCount != 1 ? $"{DeletedCount} steps" : "1 step")} deleted";
    }
}
