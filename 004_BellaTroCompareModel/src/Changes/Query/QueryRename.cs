/*
 * Records a query renamed between the two versions, as an edit in the query category. The base
 * QueryChange is built with the new name, while the old and new names are kept as Value1 and
 * Value2 for display. IsHidden returns true.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents renaming of a query name in a workbook.
    /// </summary>
    public class QueryRename(string query1, string query2) : QueryChange(query2)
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
            get { return "Query rename"; }
        }

        public override object? Value1 { get; } = query1;

        public override object? Value2 { get; } = query2;

        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return $"QueryRename: {Value1} => {Value2}";
        }
    }
}
