/*
 * Records a query removed from a workbook, as a delete in the query category. Only the query name
 * is carried, through QueryChange. Both values are null and IsHidden returns true, so the record
 * holds no before-and-after text of its own.
 */
namespace BellaTro.Compare.Model.Changes.Query;

/// <summary>
/// Represents a deletion of a query in a workbook.
/// </summary>
public class QueryDelete(string query) : QueryChange(query)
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
        get { return "Query delete"; }
    }

    public override object? Value1
    {
        get { return null; }
    }

    public override object? Value2
    {
        get { return null; }
    }

    public override bool IsHidden
    {
        get { return true; }
    }

    public override string ToString()
    {
        return "QueryDelete: " + Query;
    }
}
