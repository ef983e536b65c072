/*
 * Holds a dense matrix of doubles, read through the indexer, and solves linear systems with it.
 * Solve builds an augmented n×(n+1) array, either a copy of a square system or its normal
 * equations, reduces it by Gauss-Jordan elimination and returns the answer as an n×1 Matrix.
 */
using System;

namespace AuxiliaryLibrary.MathLib
{
    public partial class Matrix
    {
        readonly double[,] Values;

        int Rows { get { return Values.GetLength(0); } }
        int Columns { get { return Values.GetLength(1); } }

        public double this[int Row, int Column] { get { return Values[Row, Column]; } }

        public Matrix(double[][] RowArrays)
        {
            // The row count comes from the number of arrays and the column count from the first
            // row; an empty array or a shorter later row throws IndexOutOfRangeException.
            Values = new double[RowArrays.Length, RowArrays[0].Length];
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++)
                    Values[r, c] = RowArrays[r][c];
        }

        /// <summary>
        /// Wraps the given array without copying it.
        /// </summary>
        Matrix(double[,] Values) { this.Values = Values; }

        /// <summary>
        /// The column x with this·x = B: Gaussian elimination with partial pivoting for a square matrix,
        /// the least-squares solution (normal equations AᵀA·x = AᵀB) when there are more rows than columns.
        /// </summary>
        public Matrix Solve(Vector B)
        {
            int n = Columns;
            double[,] a = new double[n, n + 1];
            for (int i = 0; i < n; i++)
            {
                if (Rows == n)
                {
                    for (int j = 0; j < n; j++)
                        a[i, j] = Values[i, j];
                    a[i, n] = B[i];
                    continue;
                }
                // Entry (i,j) sums column i times column j over all rows, and the right side sums
                // column i times B.
                for (int j = 0; j < n; j++)
                    for (int r = 0; r < Rows; r++)
                        a[i, j] += Values[r, i] * Values[r, j];
                for (int r = 0; r < Rows; r++)
                    a[i, n] += Values[r, i] * B[r];
            }
            for (int col = 0; col < n; col++)
            {
                int Pivot = col;
                // The row with the largest absolute value in this column becomes the pivot, which
                // keeps the factors for the rows below at most 1 in size.
                for (int r = col + 1; r < n; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[Pivot, col]))
                        Pivot = r;
                // Only an exact zero counts as singular; a very small pivot passes.
                if (a[Pivot, col] == 0)
                    throw new InvalidOperationException("Matrix is singular");
                for (int j = 0; j <= n; j++)
                {
                    double t = a[col, j]; a[col, j] = a[Pivot, j]; a[Pivot, j] = t;
                }
                // Rows above the pivot are cleared as well, so the array ends up diagonal and no
                // back-substitution is needed.
                for (int r = 0; r < n; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col] / a[col, col];
                    for (int j = col; j <= n; j++)
                        a[r, j] -= f * a[col, j];
                }
            }
            double[,] x = new double[n, 1];
            // Example: rows (1) and (1) with B = 1, 3 give 2x = 4, so x = 2, the mean of the two
            // values.
            for (int i = 0; i < n; i++)
                x[i, 0] = a[i, n] / a[i, i];
            return new Matrix(x);
        }
    }
}
