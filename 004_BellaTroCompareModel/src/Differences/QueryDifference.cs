/*
 * Base for differences tied to one named Power Query, holding its changes and the query name.
 * Equality compares the concrete type, the name and the change count, not the changes themselves.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences;

public abstract class QueryDifference : ExcelDifference
{
    public string? Query { get; }

    protected QueryDifference(IEnumerable<QueryChange> changes) : base(changes)
    {
        // The name comes from the first change, so an empty sequence leaves Query null.
        Query = changes.FirstOrDefault()?.Query;
    }

    internal QueryDifference(string query, IEnumerable<ExcelChange> changes) : base(changes)
    {
        Query = query;
    }

    public override string ToString()
    {
        return $"{GetType().Name}: {Query}";
    }

    public override bool Equals(object? obj)
    {
        return obj is QueryDifference itemDifference &&
               GetType() == obj.GetType() &&
               Equals(Query, itemDifference.Query) &&
               Changes.Count == itemDifference.Changes.Count;
    }

    public override int GetHashCode() => base.GetHashCode();
}
