namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a deletion of a defined name in a workbook.
    /// </summary>
    public class DefinedNameDelete(string name, string value, string scope) : DefinedNameChange(name, null, value, null, scope)
    {
        /// <summary>
        /// Gets the action of the change, which is <see cref="ChangeAction.Delete"/> for a <see cref="DefinedNameDelete"/>.
        /// </summary>
        public override ChangeAction Action
        {
            // The base receives a null second name and value, so only the before side is filled
            // in.
            get { return ChangeAction.Delete; }
        }

        /// <summary>
        /// Gets the category of the change, which is <see cref="ChangeCategory.FormulaChange"/> for a <see cref="DefinedNameDelete"/>.
        /// </summary>
        public override ChangeCategory Category
        {
            // Defined names are grouped with formula changes, since their values are formulas or
            // references.
            get { return ChangeCategory.FormulaChange; }
        }

        /// <summary>
        /// Gets the text description of the change, which is "Defined name delete" for a <see cref="DefinedNameDelete"/>.
        /// </summary>
        public override string Text
        {
            get { return "Defined name delete"; }
        }

        public override string ToString()
        {
            // The scope in square brackets appears only when Worksheet is not null, so a
            // workbook-scoped name shows without a suffix.
            return $"DefinedNameDelete: {DefinedName1}: {DefinedValue1}{(Worksheet != null ? " [" + Worksheet + "]" : "")}";
        }
    }
}
