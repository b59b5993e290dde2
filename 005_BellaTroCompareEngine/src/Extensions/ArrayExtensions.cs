namespace BellaTro.Compare.Engine.Extensions;

public static class ArrayExtensions
{
    /// <summary>
    /// The positions of the items that match: [F, T, T] with x => x gives 1 and 2.
    /// </summary>
    public static IEnumerable<int> FindIndices<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        return source.Select((item, index) => (item, index)).Where(x => predicate(x.item)).Select(x => x.index);
    }
}
