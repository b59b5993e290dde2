/*
 * Offers LINQ-style helpers over sequences, lists and dictionaries: shifting integers, reverse
 * iteration, flattening list-valued dictionaries, keyed dictionaries where later items win, and
 * splitting items into runs of consecutive integer keys. The helpers are independent and share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTro.Compare.Engine.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<int> AddOffset(this IEnumerable<int> source, int offset)
        {
            return source.Select(x => x + offset);
        }

        /// <summary>
        /// Yields lazily from the last index down, so the list is read only when enumeration
        /// starts.
        /// </summary>
        public static IEnumerable<T> ReverseOrder<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                yield return list[i];
        }

        public static IEnumerable<TValue> GetAll<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary)
        {
            return dictionary.Values.SelectMany(x => x);
        }

        public static Dictionary<TKey, TValue> ToDictionaryWithOverwrite<TKey, TValue>(this IEnumerable<TValue> source, Func<TValue, TKey> keySelector)
        {
            var results = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                // Indexer assignment replaces instead of throwing on a duplicate key, so the last
                // item with that key wins.
                results[keySelector(item)] = item;
            }
            return results;
        }

        public static IEnumerable<ConsecutiveGroup<T>> GetConsecutiveGroups<T>(this IEnumerable<T> source, Func<T, int> keySelector)
        {
            ConsecutiveGroup<T> current = null;
            // Sorting first means keys 3,1,2,5 give groups 1..3 and 5..5; a repeated key such as
            // 2,2 starts a new group because 2 is not End+1.
            foreach (var item in source.OrderBy(keySelector))
            {
                if (current == null)
                {
                    current = new ConsecutiveGroup<T>
                    {
                        Start = keySelector(item),
                        End = keySelector(item),
                        Items = new System.Collections.Generic.List<T> { item }
                    };
                    continue;
                }
                if (keySelector(item) == current.End + 1)
                {
                    current.End = keySelector(item);
                    current.Items.Add(item);
                    continue;
                }
                // A gap closes the current run, which is emitted before a new run starts at this
                // key.
                yield return current;
                current = new ConsecutiveGroup<T>
                {
                    Start = keySelector(item),
                    End = keySelector(item),
                    Items = new System.Collections.Generic.List<T> { item }
                };
            }

            // Emits the last open run; an empty source yields nothing.
            if (current != null)
                yield return current;
        }

        public class ConsecutiveGroup<T>
        {
            public int Start { get; internal set; }

            public int End { get; internal set; }

            public System.Collections.Generic.List<T> Items { get; internal set; }
        }
    }
}
