using System;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change at a row level.
    /// </summary>
    public abstract class RowChange : WorksheetChange
    {
        /// <summary>
        /// The index of the row where the change was detected
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Constructs a row change on the given worksheet and the row with the given 0-based index
        /// </summary>
        /// <param name="worksheet">The name of the worksheet</param>
        /// <param name="row">The index of the row</param>
        protected RowChange(string worksheet, int row) : base(worksheet)
        {
            // Stored as given with no range check; callers pass a 0-based index.
            Row = row;
        }

        /// <summary>
        /// Constructs a row change on the given worksheet and the row with the given names
        /// </summary>
        /// <param name="worksheet">The name of the worksheet</param>
        /// <param name="rowName">The name of the row, for instance '12'</param>
        protected RowChange(string worksheet, string rowName) : base(worksheet)
        {
            // Converts a row label such as "12" to its index through the utility class.
            Row = ExcelUtility.GetRowIndex(rowName);
        }

        /// <inheritdoc />
        public override bool Equals(object obj) =>
                obj is RowChange other
                && GetType() == other.GetType()
                && Object.Equals(Worksheet, other.Worksheet)
                && Object.Equals(Row, other.Row);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Row);
    }
}
