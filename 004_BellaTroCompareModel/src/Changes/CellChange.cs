using System;
using System.Text.Json.Serialization;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change at a cell level.
    /// </summary>
    public abstract class CellChange : ExcelChange
    {
        /// <summary>
        /// Internal flag, false by default; it is neither used nor serialised by the cell change
        /// itself.
        /// </summary>
        internal bool IsAggregated = false;
        /// <summary>
        /// The number of the row where the cell changed is, 0-based.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// The number of the column where the cell changed is, 0-based.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// The worksheet where the change took place
        /// </summary>
        public override string Worksheet { get; }

        /// <summary>
        /// The location of change, for instance Sheet1!BC12
        /// </summary>
        [JsonIgnore]
        public string Location => ExcelUtility.GetLocation(Worksheet, Row, Column);

        /// <summary>
        /// The cell from the old version of the document.
        /// </summary>
        [JsonIgnore]
        public ExcelCell Cell1 { get; }

        /// <summary>
        /// The cell from the new version of the document.
        /// </summary>
        [JsonIgnore]
        public ExcelCell Cell2 { get; }

        /// <summary>
        /// Constructs an Excel change with the given cells
        /// </summary>
        protected CellChange(ExcelCell cell1, ExcelCell cell2)
        {
            // Reads the Action override of the derived class while the base constructor is still
            // running, so it must not depend on fields the subclass sets. A delete takes its
            // position from the old cell, since the new cell may be null; otherwise the new cell
            // is used.
            Worksheet = (Action == ChangeAction.Delete ? cell1 : cell2).Worksheet.Name;
            Row = (Action == ChangeAction.Delete ? cell1 : cell2).Row;
            Column = (Action == ChangeAction.Delete ? cell1 : cell2).Column;
            // Both cells are stored as given, so one of them may be null depending on the action.
            Cell1 = cell1;
            Cell2 = cell2;
        }

        /// <summary>
        /// Constructs an Excel change with the given cells
        /// </summary>
        protected CellChange(string worksheet, string cell)
        {
            // Parses a reference such as "BC12" into 0-based row and column. Both cells stay null
            // in this path.
            ExcelUtility.LocationToRowColumn(cell, out int row, out int column);
            // The worksheet name is kept exactly as passed, unlike the other constructor, which
            // reads it from the cell.
            Worksheet = worksheet;
            Row = row;
            Column = column;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) =>
                obj is CellChange other
                && GetType() == other.GetType()
                && Object.Equals(Location, other.Location)
                && Object.Equals(Value1, other.Value1)
                && Object.Equals(Value2, other.Value2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Location, Value1, Value2);
    }
}
