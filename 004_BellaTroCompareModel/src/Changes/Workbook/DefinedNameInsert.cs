namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change that inserts a defined name into a workbook.
    /// </summary>
    public class DefinedNameInsert(string name, string value, string scope) : DefinedNameChange(null, name, null, value, scope)
    {
        /// <summary>
        /// Gets the action of the change, which is <see cref="ChangeAction.Insert"/>.
        /// </summary>
        public override ChangeAction Action
        {
            // The base receives a null first name and value, so only the after side is filled in.
            get { return ChangeAction.Insert; }
        }

        /// <summary>
        /// Gets the category of the change, which is <see cref="ChangeCategory.FormulaChange"/>.
        /// </summary>
        public override ChangeCategory Category
        {
            // Inserted defined names are grouped with formula changes.
            get { return ChangeCategory.FormulaChange; }
        }

        /// <summary>
        /// Gets the text of the change, which is "Defined name insert".
        /// </summary>
        public override string Text
        {
            get { return "Defined name insert"; }
        }

        public override string ToString()
        {
            // The scope in square brackets appears only when Worksheet is not null.
            return $"DefinedNameInsert: {DefinedName2}: {DefinedValue2}{(Worksheet != null ? " [" + Worksheet + "]" : "")}";
        }
    }
}
