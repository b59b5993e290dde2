using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Algorithms;

public static class DiffSequences
{
    /// <summary>
    /// Walks both flag arrays in step. Unchanged rows pair off, and each run of changed rows
    /// becomes one segment. Example: A=[F,T,F], B=[F,F] gives one segment, List1=[1], List2=[].
    /// </summary>
    public static IEnumerable<DiffSegment> GetSegments(bool[] modifiedA, bool[] modifiedB)
    {
        int n = modifiedA.Length, m = modifiedB.Length, i = 0, i1 = 0;

        while (i < n || i1 < m)
        {
            // Move forward while the rows are unchanged
            while (i < n && !modifiedA[i] && i1 < m && !modifiedB[i1])
            {
                i++;
                i1++;
            }

            // Stop to mark the next block of changed rows
            var i2 = i;
            int j2 = i1;

            // Once B is exhausted, every remaining row of A joins this segment.
            while (i < n && (i1 >= m || modifiedA[i]))
            {
                i++;
            }

            while (i1 < m && (i >= n || modifiedB[i1]))
            {
                i1++;
            }

            // Skips the empty segment produced when both arrays end right after unchanged rows.
            if (i2 < i || j2 < i1)
            {
                yield return new()
                {
                    List1 = Enumerable.Range(i2, i - i2).ToList(), List2 = Enumerable.Range(j2, i1 - j2).ToList()
                };
            }
        }
    }
}
