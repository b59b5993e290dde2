/*
 * Difference for a query added between versions. It reports an Insert action in the query
 * category, is shown with query changes, and builds its text from the query name held by the base.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryInserted : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Insert;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryInserted(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The internal overload also hands the query name to the base. The public one passes only
        /// the changes.
        /// </summary>
        internal QueryInserted(string query, IEnumerable<QueryChange> changes) 
            : base(query, changes)
        { }

        public override string Text => $"Query '{Query}' was inserted";
    }
}
