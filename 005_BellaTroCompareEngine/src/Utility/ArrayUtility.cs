/*
 * Helpers over arrays: trimming the common prefix and suffix of two arrays, and turning indices
 * into flags.
 */
namespace BellaTro.Compare.Engine.Utility
{
    public static class ArrayUtility
    {
        /// <summary>
        /// Returns counts of equal leading and trailing elements. The suffix count is capped at the
        /// shorter length minus start, so the two never overlap. For example, [1,2,3] and [1,5,3]
        /// give (1,1).
        /// </summary>
        public static (int start, int end) GetTrimmedStartEndBounds(uint[] cells1, uint[] cells2)
        {
            var start = 0;
            var end = 0;
            for (; start < Math.Min(cells1.Length, cells2.Length); start++)
            {
                if (cells1[start] != cells2[start]) break;
            }

            for (; end < Math.Min(cells1.Length, cells2.Length) - start; end++)
            {
                if (cells1[^(end + 1)] != cells2[^(end + 1)]) break;
            }

            return (start, end);
        }

        public static bool[] FillBoolArray(int size, IEnumerable<int> indices)
        {
            var array = new bool[size];
            foreach (var index in indices)
            {
                // An index outside 0..size-1 throws.
                array[index] = true;
            }

            return array;
        }
    }
}
