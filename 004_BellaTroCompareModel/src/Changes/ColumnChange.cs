using System;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change at a column level.
    /// </summary>
    public abstract class ColumnChange : WorksheetChange
    {
        /// <summary>
        /// The index of the column where the change was detected
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Constructs a column change on the given worksheet and the column with the given 0-based index
        /// </summary>
        /// <param name="worksheet">The name of the worksheet</param>
        /// <param name="column">The index of the column</param>
        protected ColumnChange(string worksheet, int column) : base(worksheet)
        {
            // Stored as given with no range check; callers pass a 0-based index.
            Column = column;
        }

        /// <summary>
        /// Constructs a column change on the given worksheet and the column with the given names
        /// </summary>
        /// <param name="worksheet">The name of the worksheet</param>
        /// <param name="columnName">The name of the column, for instance 'AF'</param>
        protected ColumnChange(string worksheet, string columnName) : base(worksheet)
        {
            // Converts a column name such as "AF" to its index through the utility class.
            Column = ExcelUtility.GetColumnIndex(columnName);
        }

        /// <inheritdoc />
        public override bool Equals(object obj) =>
                obj is ColumnChange other
                && GetType() == other.GetType()
                && Object.Equals(Worksheet, other.Worksheet)
                && Object.Equals(Column, other.Column);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Column);
    }
}
