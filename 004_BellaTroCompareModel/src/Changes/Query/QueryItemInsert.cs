/*
 * Records a step added to a query, as an insert in the query category. The first side of
 * QueryItemChange gets nulls and the new step and formula fill the second, so ToString prints
 * Value2. The public three-argument constructor fixes diffIndex at 0.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents insertion of a step or formula in a query.
    /// </summary>
    public class QueryItemInsert(string query, string step, string formula, int diffIndex) : QueryItemChange(query, null, null, step, formula, diffIndex)
    {
        // Added for unit testing
        public QueryItemInsert(string query, string step, string formula) : this(query, step, formula, 0)
        {

        }

        public override ChangeAction Action
        {
            get { return ChangeAction.Insert; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.QueryChange; }
        }

        public override string Text
        {
            get { return "Query step insert"; }
        }

        public override string ToString()
        {
            return $"{nameof(QueryItemInsert)}, {Query}: {Value2}";
        }
    }
}
