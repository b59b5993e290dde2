/*
 * Records a query added to a workbook, as an insert in the query category. Only the query name
 * goes to QueryChange, and both values are null. ToString prefixes the query name.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents an insertion of a query in a workbook.
    /// </summary>
    public class QueryInsert(string query) : QueryChange(query)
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
            get { return "Query insert"; }
        }

        public override object? Value1
        {
            get { return null; }
        }

        public override object? Value2
        {
            get { return null; }
        }

        /// <summary>
        /// Fixed at true, matching QueryDelete.
        /// </summary>
        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return "QueryInsert: " + Query;
        }
    }
}
