/*
 * Records a query parameter added to a query, as an insert in the query category. Null is passed
 * as the first value and the new parameter value as the second. ToString therefore prints Value2
 * alongside the query name.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents insertion of a query parameter in a query.
    /// </summary>
    public class QueryParameterInsert(string query, string parameterValue) : QueryItemChange(query, null, parameterValue)
    {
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
            get { return "Query parameter insert"; }
        }

        public override string ToString()
        {
            return $"{nameof(QueryParameterInsert)}, {Query}: {Value2}";
        }
    }
}
