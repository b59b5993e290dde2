/*
 * Difference for a query renamed between versions. It reports an Edit action in the query
 * category, and its DisplayType is NoChanges.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryRenamed : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.NoChanges;

        public QueryRenamed(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        internal QueryRenamed(string query, IEnumerable<QueryChange> changes) 
            : base(query, changes)
        { }

        /// <summary>
        /// Reads only the first change, using Value1 as the old name and Value2 as the new one, so
        /// the list needs at least one change.
        /// </summary>
        public override string Text => $"Query '{Changes[0].Value1}' was renamed to '{Changes[0].Value2}'";
    }
}
