/*
 * Records a query parameter whose value differs between versions, as an edit in the query
 * category. The old and new values go to the three-argument QueryItemChange constructor. ToString
 * prints them as Value1 => Value2 after the query name.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents editing of the value of a query parameter in a query.
    /// </summary>
    public class QueryParameterEdit(string query, string parameterValue1, string parameterValue2) : QueryItemChange(query, parameterValue1, parameterValue2)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Edit; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.QueryChange; }
        }

        public override string Text
        {
            get { return "Query parameter value edit"; }
        }

        public override string ToString()
        {
            return $"{nameof(QueryParameterEdit)}, {Query}: {Value1} => {Value2}";
        }
    }
}
