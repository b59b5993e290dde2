namespace BellaTro.Compare.Model.Changes.Worksheet
{
    /// <summary>
    /// Represents a deletion of a column within a worksheet.
    /// </summary>
    public class ColumnDelete : ColumnChange
    {
        /// <summary>
        /// Creates a new instance of <see cref="ColumnDelete"/> with the specified worksheet and column index.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="column">The index of the column.</param>
        public ColumnDelete(string worksheet, int column) : base(worksheet, column)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ColumnDelete"/> with the specified worksheet and column name.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="columnName">The name of the column.</param>
        public ColumnDelete(string worksheet, string columnName) : base(worksheet, columnName)
        {
        }

        /// <summary>
        /// Deleting a column is reported as a structural change rather than as a cell edit, so
        /// reports can group it with row, column and sheet changes.
        /// </summary>
        public override ChangeAction Action
        {
            get { return ChangeAction.Delete; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.StructureChange; }
        }

        public override string Text
        {
            get { return "Column delete"; }
        }

        public override object? Value1
        {
            // A deleted column has no before or after value to show, so both sides stay null and
            // the location carries the whole change.
            get { return null; }
        }

        public override object? Value2
        {
            get { return null; }
        }

        public override bool IsHidden
        {
            // Every instance reports itself as hidden; display or filter code reading this flag
            // treats all column deletions alike.
            get { return true; }
        }

        public override string ToString()
        {
            // Column is an index, so the text shows the spreadsheet letter name that ExcelUtility
            // derives from it.
            return "ColumnDelete: " + Worksheet + ", column " + ExcelUtility.GetColumnName(Column);
        }
    }
}
