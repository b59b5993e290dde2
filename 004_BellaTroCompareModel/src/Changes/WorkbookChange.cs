/*
 * Base for changes that apply to the whole workbook instead of a cell, row or column. Worksheet is
 * fixed at construction and may be null, as the query and VBA subclasses pass it. Equality
 * compares the concrete type, Worksheet and both values.
 */
using System;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change at the Workbook level.
    /// </summary>
    public abstract class WorkbookChange : ExcelChange
    {
        /// <inheritdoc />
        public override string Worksheet { get; }

        /// <summary>
        /// Stores the name as given, with no null check.
        /// </summary>
        protected WorkbookChange(string worksheet)
        {
            Worksheet = worksheet;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) => 
            obj is WorkbookChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(Value1, other.Value1)
            && Object.Equals(Value2, other.Value2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Value1, Value2);
    }
}
