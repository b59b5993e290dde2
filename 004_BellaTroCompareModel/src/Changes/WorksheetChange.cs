namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represent a change at the worksheet level.
    /// </summary>
    public abstract class WorksheetChange : ExcelChange
    {
        /// <inheritdoc />
        public override string Worksheet { get; }

        /// <summary>
        /// Constructs a worksheet level change on the given worksheet
        /// </summary>
        /// <param name="worksheet">The name of the worksheet</param>
        protected WorksheetChange(string worksheet)
        {
            // Row and column changes add their index to equality, but this class itself does not
            // override it.
            Worksheet = worksheet;
        }
    }
}
