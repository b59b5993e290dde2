/*
 * Records a query parameter removed from a query, as a delete in the query category. The old
 * parameter value goes to the three-argument QueryItemChange constructor as the first value, with
 * null as the second. ToString prints Value1.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents deletion of a query parameter in a query.
    /// </summary>
    public class QueryParameterDelete(string query, string parameterValue) : QueryItemChange(query, parameterValue, null)
    {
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
            get { return "Query parameter delete"; }
        }

        public override string ToString()
        {
            return $"{nameof(QueryParameterDelete)}, {Query}: {Value1}";
        }
    }
}
