/*
 * Walks two per-row modified flag arrays in step and yields each run of changed rows as index
 * lists for both sides.
 */
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Algorithms;

public static class DiffSequences
{
    public static IEnumerable<DiffSegment> GetSegments(bool[] modifiedA, bool[] modifiedB)
    {
        int n = modifiedA.Length, m = modifiedB.Length, i = 0, j = 0;

        while (i < n || j < m)
        {
            // Move forward while the rows are unchanged
            while (i < n && !modifiedA[i] && j < m && !modifiedB[j])
            {
                i++;
                j++;
            }

            // Stop to mark the next block of changed rows
            var startA = i;
            int startB = j;

            // Once B is exhausted, every remaining A row counts as changed.
            while (i < n && (j >= m || modifiedA[i]))
            {
                i++;
            }

            while (j < m && (i >= n || modifiedB[j]))
            {
                j++;
            }

            // Skips an empty segment when both sides ran out together. Example: A=[F,T,F], B=[F,F]
            // yields List1=[1], List2=[], then the trailing unchanged pair is skipped.
            if (startA < i || startB < j)
            {
                yield return new()
                {
                    List1 = Enumerable.Range(startA, i - startA).ToList(), List2 = Enumerable.Range(startB, j - startB).ToList()
                };
            }
        }
    }
}
