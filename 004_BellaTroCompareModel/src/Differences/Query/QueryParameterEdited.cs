/*
 * Difference for a changed query parameter value. It reports an Edit action in the query category
 * and is shown with query changes.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryParameterEdited : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryParameterEdited(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        internal QueryParameterEdited(string query, IEnumerable<QueryChange> changes) 
            : base(query, changes)
        { }

        /// <summary>
        /// Fixed text. It names neither the query nor the old and new values; those stay on the
        /// held changes.
        /// </summary>
        public override string Text => $"Query parameter value was edited";
    }
}
