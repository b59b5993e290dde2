/*
 * Scores how alike two uint sequences are by their longest common subsequence, and fills grids of
 * such scores for every pair of rows or columns of two matrices. Calculate grows match chains over
 * a threshold array. CalculateLCS walks the longest chain back into paired indices, and
 * CalculateLCSSimilarity weighs those pairs into a float, so each grid cell costs one LCS run.
 */
using BellaTro.Compare.Engine.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTro.Compare.Engine.Algorithms
{
    public static class LongestCommonSubsequence
    {
        /// <summary>
        /// Each matched X element adds 1, except a matched 0, which adds 0.5; X = [7, 0, 9] against
        /// an identical Y scores 1 + 0.5 + 1 = 2.5, and empty input scores 0.
        /// </summary>
        public static float CalculateLCSSimilarity(uint[] X, uint[] Y)
        {
            var (lengthSubsequenceX, _) = CalculateLCS(X, Y);
            var similarity = lengthSubsequenceX.Sum(i => X[i] == 0 ? 0.5f : 1.0f);
            return similarity;
        }

        /// <summary>
        /// Calculates indices of the longest common subsequences.
        /// </summary>
        /// <returns>Tuple with lengthSubsequenceX and lengthSubsequenceY</returns>
        public static (int[], int[]) CalculateLCS(uint[] X, uint[] Y)
        {
            // a standard Longest Common Subsequence (LCS) algorithm
            var lcs = Calculate(X, Y);
            // Slot k of both arrays holds the X and Y index of the k-th matched pair; slots are
            // filled from the end, with lcs.Length as the countdown cursor.
            var lengthSubsequenceX = new int[lcs.Length];
            var lengthSubsequenceY = new int[lcs.Length];

            // lcs is in reverse order, so start when the end is reached
            var item = lcs.Items[lcs.Length];

            while (item != null)
            {
                // Within a run of equal X values, slides the matched X index right, up to just
                // before the next pair's X index. For X = [5, 5, 8] and Y = [5, 8], the X indices
                // become [1, 2] instead of [0, 2]. The lcs.Length guard skips the last pair, and
                // the change is made on the LcsItem itself.
                while (lcs.Length < lengthSubsequenceX.Length && item.Index1 + 1 < lengthSubsequenceX[lcs.Length] && X[item.Index1] == X[item.Index1 + 1])
                {
                    item.Index1++;
                }

                lcs.Length--;
                lengthSubsequenceX[lcs.Length] = item.Index1;
                lengthSubsequenceY[lcs.Length] = item.Index2;
                item = item.Previous;
            }

            return (lengthSubsequenceX, lengthSubsequenceY);
        }

        private class LcsItem
        {
            public int Index1;
            public int Index2;
            public LcsItem Previous;
        }

        /// <summary>
        /// Items[k] is the last node of the chain kept for a common subsequence of length k;
        /// Items[0] stays null and ends every chain.
        /// </summary>
        private class LcsResult
        {
            public int Length;
            public LcsItem[] Items;
        }

        private static LcsResult Calculate(uint[] X, uint[] Y)
        {
            var n1 = X.Length;
            var n2 = Y.Length;

            var items = new LcsItem[n1 + 1];
            items[0] = null;

            // indexF[k] is one past the smallest Y index where a length-k subsequence can end so
            // far; n2 + 1 marks lengths not yet reached.
            var indexF = new int[n1 + 1];
            indexF[0] = 0;
            for (int i = 1; i < indexF.Length; i++)
            {
                indexF[i] = n2 + 1;
            }

            var maxLength = 0;

            for (var p1 = 0; p1 < n1; p1++)
            {
                var matches = new List<(int, int)>();

                for (var lmax = 0; lmax <= maxLength; lmax++)
                {
                    var f = indexF[lmax];
                    // Only Y positions below indexF[lmax + 1] - 1 are tried, so a match counts
                    // only if it strictly lowers that length's end; the first such match is
                    // enough.
                    for (int p2 = f; p2 < indexF[lmax + 1] - 1; p2++)
                    {
                        if (X[p1] == Y[p2])
                        {
                            matches.Add((lmax + 1, p2));
                            break;
                        }
                    }
                }

                // Updates wait until all lengths have been scanned for this X element. Previous
                // must name a node from an earlier element, which holds only while items[lmax - 1]
                // is not yet replaced, so longer lengths must be written first.
                foreach ((int lmax, int p2) in matches.ReverseOrder())
                {
                    indexF[lmax] = p2 + 1;
                    items[lmax] = new LcsItem
                    {
                        Index1 = p1,
                        Index2 = p2,
                        Previous = items[lmax - 1]
                    };

                    if (lmax > maxLength)
                    {
                        maxLength++;
                    }
                }
            }

            return new LcsResult
            {
                Length = maxLength,
                Items = items
            };
        }

        /// <summary>
        /// Calculates the Longest Common Subsequence of two sheets per row.
        /// </summary>
        public static float[,] CalculateRows(uint[,] X, uint[,] Y)
        {
            var columnsX = Enumerable.Range(0, X.GetLength(1)).ToList();
            var columnsY = Enumerable.Range(0, Y.GetLength(1)).ToList();
            var rowsX = Enumerable.Range(0, X.GetLength(0)).ToList();
            var rowsY = Enumerable.Range(0, Y.GetLength(0)).ToList();

            return CalculateRows(X, Y, rowsX, rowsY, columnsX, columnsY);
        }

        public static float[,] CalculateRows(uint[,] X, uint[,] Y, List<int> rowsX, List<int> rowsY, List<int> columnsX, List<int> columnsY)
        {
            // grid[i, j] is indexed by position in rowsX and rowsY rather than by matrix row, and
            // it compares only the listed columns.
            var grid = new float[rowsX.Count, rowsY.Count];
            for (int i = 0; i < rowsX.Count; i++)
            {
                // get the i'th row from the left sheet
                var arrayi = columnsX
                    .Select(column => X[rowsX[i], column])
                    .ToArray();

                for (int j = 0; j < rowsY.Count; j++)
                {
                    // get the j'th row from the right sheet
                    var arrayj = columnsY
                        .Select(column => Y[rowsY[j], column])
                        .ToArray();

                    // calculate LCS of rows i and j
                    grid[i, j] = CalculateLCSSimilarity(arrayi, arrayj);
                }
            }
            return grid;
        }

        /// <summary>
        /// Calculates the Longest Common Subsequence of two sheets per column.
        /// </summary>
        public static float[,] CalculateColumns(uint[,] X, uint[,] Y)
        {
            var rowsX = Enumerable.Range(0, X.GetLength(0)).ToList();
            var rowsY = Enumerable.Range(0, Y.GetLength(0)).ToList();
            var columnsX = Enumerable.Range(0, X.GetLength(1)).ToList();
            var columnsY = Enumerable.Range(0, Y.GetLength(1)).ToList();

            return CalculateColumns(X, Y, columnsX, columnsY, rowsX, rowsY);
        }

        public static float[,] CalculateColumns(uint[,] X, uint[,] Y, List<int> columnsX, List<int> columnsY, List<int> rowsX, List<int> rowsY)
        {
            // Mirrors CalculateRows with rows and columns swapped: grid[i, j] compares column
            // columnsX[i] over rowsX with column columnsY[j] over rowsY.
            var grid = new float[columnsX.Count, columnsY.Count];
            for (int i = 0; i < columnsX.Count; i++)
            {
                // get the i'th column from the left sheet
                var arrayi = rowsX
                    .Select(row => X[row, columnsX[i]])
                    .ToArray();

                for (int j = 0; j < columnsY.Count; j++)
                {
                    // get the j'th column from the right sheet
                    var arrayj = rowsY
                        .Select(row => Y[row, columnsY[j]])
                        .ToArray();

                    // calculate LCS of columns i and j
                    grid[i, j] = CalculateLCSSimilarity(arrayi, arrayj);
                }
            }
            return grid;
        }
    }
}
