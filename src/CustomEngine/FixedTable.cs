/*
 * Wraps a two-dimensional array whose size is set once at construction, with values read and
 * written only through bounds-checked accessors. The list and array constructors copy just the
 * overlap of the source and the requested size, so a short or ragged source leaves default(T) in
 * the missing cells and a larger one is cut off.
 */
using System.Collections.Generic;
using System;

namespace CustomEngine
{
    public class FixedTable<T>
    {
        T[,] table;
        int rows;
        int columns;

        /// <summary>
        /// A 0x0 table, for which IsEmpty is true and every access throws.
        /// </summary>
        public static FixedTable<T> CreateEmpty()
        {
            return new FixedTable<T>(0, 0);
        }

        public FixedTable(int rowsCount, int columnsCount)
        {
            rows = rowsCount;
            columns = columnsCount;
            table = new T[rowsCount, columnsCount];
        }
        public FixedTable(List<List<T>> data, int rowsCount, int columnsCount)
        {
            rows = rowsCount;
            columns = columnsCount;
            table = new T[rowsCount, columnsCount];
            for (int r = 0; r < rowsCount; r++)
            {
                // Example: a 2x3 table built from rows [a,b] and [c,d,e,f] holds a, b, default in
                // row 0 and c, d, e in row 1.
                if (r >= data.Count) break;
                for (int c = 0; c < columnsCount; c++)
                {
                    if (c >= data[r].Count) break;
                    table[r, c] = data[r][c];
                }
            }
        }
        public FixedTable(T[,] data, int rowsCount, int columnsCount)
        {
            rows = rowsCount;
            columns = columnsCount;
            table = new T[rowsCount, columnsCount];
            for (int r = 0; r < rowsCount; r++)
            {
                if (r >= data.GetLength(0)) break;
                for (int c = 0; c < columnsCount; c++)
                {
                    if (c >= data.GetLength(1)) break;
                    table[r, c] = data[r, c];
                }
            }
        }

        public int Rows
        {
            get
            {
                return rows;
            }
        }
        public int Columns
        {
            get
            {
                return columns;
            }
        }
        /// <summary>
        /// Looks at the row count only, so a table with 3 rows and 0 columns is not empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return table.GetLength(0) == 0;
            }
        }

        /// <summary>
        /// Bounds come from the array itself, and any out-of-range index raises ArgumentException
        /// rather than the array's own exception.
        /// </summary>
        void CheckCoordinates(int row, int column)
        {
            if (row >= table.GetLength(0)) throw new ArgumentException(string.Format("Trying to access element at row {0} in the table that has only {1} rows", row, rows));
            if (row < 0) throw new ArgumentException(string.Format("Trying to access element at negative row {0}", row));
            if (column >= table.GetLength(1)) throw new ArgumentException(string.Format("Trying to access element at column {0} in the table that has only {1} columns", column, columns));
            if (column < 0) throw new ArgumentException(string.Format("Trying to access element at negative column {0}", column));
        }

        public void SetElement(int row, int column, T value)
        {
            CheckCoordinates(row, column);
            table[row, column] = value;
        }
        public T GetElement(int row, int column)
        {
            CheckCoordinates(row, column);
            return table[row, column];
        }
    }

}
