/*
 * Difference for a query removed between versions. It reports a Delete action in the query
 * category, is shown with query changes, and builds its text from the query name held by the base.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryDeleted : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Delete;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryDeleted(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The internal overload also hands the query name to the base. The public one passes only
        /// the changes.
        /// </summary>
        internal QueryDeleted(string query, IEnumerable<QueryChange> changes) 
            : base(query, changes)
        { }

        public override string Text => $"Query '{Query}' was deleted";
    }
}
