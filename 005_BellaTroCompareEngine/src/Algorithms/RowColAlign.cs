using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Algorithms
{
    /// <summary>
    /// Row and column alignment algorithm.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class RowColAlign
    {
        /// <summary>
        /// m, n, p and q are reused. AlignRows sets them to heights and widths, and AlignColumns
        /// then sets them to widths and heights, so Align reads whichever pass ran last.
        /// </summary>
        private readonly RowColAlignSheet A;
        private readonly RowColAlignSheet B;

        private int m; // height of A
        private int n; // height of B
        private int p; // width of A
        private int q; // width of B

        public RowColAlign(WorksheetData dataA, WorksheetData dataB)
        {
            A = new RowColAlignSheet(dataA);
            B = new RowColAlignSheet(dataB);
        }

        public RowColAlign WithRowLookup(List<int> rowsA, List<int> rowsB)
        {
            A.SetRowLookup(rowsA);
            B.SetRowLookup(rowsB);
            return this;
        }
        public RowColAlign WithColumnLookup(List<int> columnsA, List<int> columnsB)
        {
            A.SetColumnLookup(columnsA);
            B.SetColumnLookup(columnsB);
            return this;
        }

        public class Result
        {
            public List<(string reference1, string reference2)> AlignedCells { get; set; }
            public List<int> RowDeletions1 { get; set; }
            public List<int> RowDeletions2 { get; set; }
            public List<int> ColumnDeletions1 { get; set; }
            public List<int> ColumnDeletions2 { get; set; }
        }

        /// <summary>
        /// Compute the alignment assuming that cells can only be deleted.
        /// To match T(A,B) and T(B,A), the algorithm proceeds in the following manner:
        /// 1. Compute the longest common subsequence (LCS) for each row of A and B and store the results in a matrix M.
        /// 2. Compute the longest common subsequence for each column of A and B and store the results in a matrix N.
        /// 3. Generate the aligned cells from the remaining rows and columns.
        /// </summary>
        public Result RunAlgorithm()
        {
            // 1: align rows
            AlignRows();
            
            // 2: align columns
            AlignColumns();

            // 3: compute result
            return GenerateResult();
        }

        /// <summary>
        /// This must run before AlignColumns, because Align reads m and n set here.
        /// </summary>
        private void AlignRows()
        {
            m = A.GetHeight();
            n = B.GetHeight();
            p = A.GetWidth();
            q = B.GetWidth();

            // initialize all values to false (i.e., do not delete)
            A.DeletedRows = new bool[m];
            B.DeletedRows = new bool[n];
            
            // the maximum number of rows (50% of the rows in the minimal sheet dimension)
            var max = (int)(0.5 * Math.Min(A.Values.GetLength(1), B.Values.GetLength(1)));

            // Row alignment is skipped only when both sheets have the same row count and both
            // widths are within max. In that case DeletedRows stays all false.
            if (m != n || p > max || q > max)
            {
                // M defines the similarity between sheet lines in A and sheet lines in B
                // M(i, j) = LCS(A_i, B_j)
                var M = CalculateLCSRows();

                // The out parameters replace the arrays allocated above.
                Align(M, out A.DeletedRows, out B.DeletedRows);
            }
            // else:
            // no row deletes or inserts will take place.
        }

        /// <summary>
        /// This is the transposed counterpart of AlignRows. The bound uses the row dimension of the
        /// value arrays.
        /// </summary>
        private void AlignColumns()
        {
            m = A.GetWidth();
            n = B.GetWidth();
            p = A.GetHeight();
            q = B.GetHeight();

            // initialize all values to false (i.e., do not delete)
            A.DeletedColumns = new bool[m];
            B.DeletedColumns = new bool[n];
            
            // the maximum number of columns (50% of the columns in the minimal sheet dimension)
            var max = (int)(0.5 * Math.Min(A.Values.GetLength(0), B.Values.GetLength(0)));

            if (m != n || p > max || q > max)
            {
                // N defines the similarity between sheet columns in A and sheet columns in B
                // N(i, j) = LCS(A_i, B_j)
                var N = CalculateLCSColumns();

                Align(N, out A.DeletedColumns, out B.DeletedColumns);
            }
            // else:
            // no column deletes or inserts will take place.
        }

        /// <summary>
        /// This is a global alignment DP: dp[i, j] is the best total similarity from aligning the
        /// first i items of A with the first j items of B. The values are indexed by m and n from
        /// the current pass.
        /// </summary>
        private void Align(float[,] M, out bool[] deletedA, out bool[] deletedB)
        {
            var dp = new float[m + 1, n + 1];

            for (int i = 1; i <= m; i++)
            {
                for (int j = 1; j <= n; j++)
                {
                    ref var value = ref dp[i, j];

                    var match = dp[i - 1, j - 1] + M[i - 1, j - 1]; // diagonal movement: match
                    var deleteA = dp[i - 1, j]; // up movement: deletion in A
                    var deleteB = dp[i, j - 1]; // left movement: deletion in B

                    value = Math.Max(match, Math.Max(deleteA, deleteB));
                }
            }

            deletedA = new bool[m];
            deletedB = new bool[n];

            int currA = m;
            int currB = n;

            // then backtrace
            while (currA >= 1 || currB >= 1)
            {
                // Ties go to deleting from A first and then from B. Float equality is exact here
                // because the compared values were copied from each other.
                if (currA > 0 && dp[currA, currB].Equals(dp[currA - 1, currB]))
                {
                    // up movement (delete)
                    deletedA[currA - 1] = true;

                    currA--;
                }
                else if (currB > 0 && dp[currA, currB].Equals(dp[currA, currB - 1]))
                {
                    // left movement (delete)
                    deletedB[currB - 1] = true;

                    currB--;
                }
                else
                {
                    // A diagonal step keeps both items as a matched pair, and neither is marked
                    // deleted.
                    currA--;
                    currB--;
                }
            }
        }

        private float[,] CalculateLCSRows()
        {
            // Lookups are used only when both sheets have one. Otherwise every row is compared
            // over all columns.
            if (A.RowLookup != null && B.RowLookup != null)
            {
                return LongestCommonSubsequence.CalculateRows(A.Values, B.Values, A.RowLookup, B.RowLookup, A.ColumnContext, B.ColumnContext);
            }
            return LongestCommonSubsequence.CalculateRows(A.Values, B.Values);
        }
        private float[,] CalculateLCSColumns()
        {
            if (A.ColumnLookup != null && B.ColumnLookup != null)
            {
                return LongestCommonSubsequence.CalculateColumns(A.Values, B.Values, A.ColumnLookup, B.ColumnLookup, A.RowContext, B.RowContext);
            }
            return LongestCommonSubsequence.CalculateColumns(A.Values, B.Values);
        }

        private Result GenerateResult()
        {
            // 4: construct target(A, B), which is the common alignment between A and B with deleted cells.
            var targetAB = A.GenerateTargetAlignment();
            var targetBA = B.GenerateTargetAlignment();

            // Both sheets must keep the same number of rows and columns after deletions, or the
            // cells cannot be paired one to one.
            if (targetAB.GetLength(0) != targetBA.GetLength(0) || targetAB.GetLength(1) != targetBA.GetLength(1))
            {
                throw new InvalidOperationException("Dimensions of the target alignment T(A,B) and T(B,A) are not the same. This is unexpected.");
            }

            // then, add tuples (cell A, cell B)
            var alignedCells = new List<(string, string)>(targetAB.Length);
            // Pairs cells by position in the reduced grids. Here n and m shadow the fields and are
            // only loop counters.
            for (int n = 0; n < targetAB.GetLength(0); n++)
            {
                for (int m = 0; m < targetBA.GetLength(1); m++)
                {
                    alignedCells.Add((targetAB[n, m], targetBA[n, m]));
                }
            }

            return new Result
            {
                AlignedCells = alignedCells,
                RowDeletions1 = A.GetDeletedRows(),
                RowDeletions2 = B.GetDeletedRows(),
                ColumnDeletions1 = A.GetDeletedColumns(),
                ColumnDeletions2 = B.GetDeletedColumns(),
            };
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private class RowColAlignSheet
        {
            public readonly uint[,] Values; // A, B
            // necessary for computing the lcs of rows, which can otherwise produce bad results
            // For example, [A, NaN, B] and [A, B, NaN] have a similarity of 2, whereas removing the NaNs results in
            // [A, B] and [A, B] being a better similarity of 2.5.
            public List<int> RowContext; // FiniteRows1, FiniteRows2
            public List<int> ColumnContext; // FiniteCols1, FiniteCols2
            public List<int> RowLookup;
            public List<int> ColumnLookup;
            public bool[] DeletedRows;
            public bool[] DeletedColumns;

            public RowColAlignSheet(WorksheetData data)
            {
                Values = data.CellHashes;
                // When the data gives no non-empty rows or columns, every index is used as
                // context.
                RowContext = data.NonEmptyRows ?? Enumerable.Range(0, data.CellHashes.GetLength(0)).ToList(); // note that this is A_rows and B_rows (weird, I know).
                ColumnContext = data.NonEmptyColumns ?? Enumerable.Range(0, data.CellHashes.GetLength(1)).ToList(); // same goes for these columns
            }

            public void SetRowLookup(List<int> rows)
            {
                RowLookup = rows;
                // Union keeps the lookup entries first and drops duplicates, so the lookup rows
                // are always part of the comparison context.
                RowContext = rows.Union(RowContext).ToList();
            }

            public void SetColumnLookup(List<int> columns)
            {
                ColumnLookup = columns;
                ColumnContext = columns.Union(ColumnContext).ToList();
            }

            public int GetHeight()
            {
                // With a lookup, the height is the lookup size, and indices are positions in the
                // lookup rather than sheet rows.
                return RowLookup?.Count ?? Values.GetLength(0);
            }

            public int GetWidth()
            {
                return ColumnLookup?.Count ?? Values.GetLength(1);
            }

            private int GetRowIndex(int i)
            {
                return RowLookup?[i] ?? i;
            }

            private int GetColumnIndex(int j)
            {
                return ColumnLookup?[j] ?? j;
            }
            public List<int> GetDeletedRows()
            {
                // Converts positions of deleted entries back to sheet row indices through the
                // lookup.
                return DeletedRows.FindIndices(x => x).Select(GetRowIndex).ToList();
            }

            public List<int> GetDeletedColumns()
            {
                return DeletedColumns.FindIndices(x => x).Select(GetColumnIndex).ToList();
            }

            /// <summary>
            /// Builds a grid of cell references for A or B with deleted rows and columns removed.
            /// DeletedRows and DeletedColumns must already be set.
            /// </summary>
            public string[,] GenerateTargetAlignment()
            {
                var targetHeight = GetHeight() - DeletedRows.Count(x => x);
                var targetWidth = GetWidth() - DeletedColumns.Count(x => x);

                var targetAlignment = new string[targetHeight, targetWidth];

                int i = 0;
                int yOriginal = 0;
                while (i < GetHeight())
                {
                    if (!DeletedRows[i])
                    {
                        int j = 0;
                        int xOriginal = 0;

                        while (j < GetWidth())
                        {
                            if (!DeletedColumns[j])
                            {
                                targetAlignment[yOriginal, xOriginal] = ExcelUtility.GetLocation(GetRowIndex(i), GetColumnIndex(j));
                                xOriginal++;
                            }
                            j++;
                        }

                        yOriginal++;
                    }

                    i++;
                }

                return targetAlignment;
            }
        }
    }
}
