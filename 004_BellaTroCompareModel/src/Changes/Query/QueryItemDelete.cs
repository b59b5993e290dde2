/*
 * Records a step removed from a query, as a delete in the query category. The old step name and
 * formula fill the first side of QueryItemChange, and the second side gets nulls. diffIndex is
 * passed through unchanged, and the test constructor sets it to 0. ToString prints Value1, whose
 * content comes from the base class.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents deletion of a step or formula in a query.
    /// </summary>
    public class QueryItemDelete(string query, string step, string formula, int diffIndex) : QueryItemChange(query, step, formula, null, null, diffIndex)
    {
        // Added for unit testing
        internal QueryItemDelete(string query, string step, string formula) : this(query, step, formula, 0)
        {

        }

        public override ChangeAction Action
        {
            get { return ChangeAction.Delete; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.QueryChange; }
        }

        public override string Text
        {
            get { return "Query step delete"; }
        }

        public override string ToString()
        {
            return $"{nameof(QueryItemDelete)}, {Query}: {Value1}";
        }
    }
}
