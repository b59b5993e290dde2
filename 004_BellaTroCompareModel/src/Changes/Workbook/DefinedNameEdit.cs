namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents an edit of the value of a defined name.
    /// </summary>
    public class DefinedNameEdit : DefinedNameChange
    {
        /// <summary>
        /// Gets the transformed value of the change.
        /// </summary>
        public string? TransformedValue { get; }

        /// <summary>
        /// Gets a value indicating whether the change has introduced a broken reference.
        /// </summary>
        public bool RefErrorIntroduced { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefinedNameEdit"/> class.
        /// </summary>
        /// <param name="name">The name of the defined name.</param>
        /// <param name="value1">The old value of the defined name.</param>
        /// <param name="value2">The new value of the defined name.</param>
        /// <param name="transformedValue">The transformed value of the defined name.</param>
        /// <param name="scope">The scope of the defined name.</param>
        /// <param name="refErrorIntroduced">A value indicating whether the change has introduced a broken reference.</param>
        public DefinedNameEdit(string name, string value1, string value2, string? transformedValue, string? scope, bool refErrorIntroduced) : base(name, name, value1, value2, scope)
        {
            // This stays null when the unit-test constructors are used.
            TransformedValue = transformedValue;
            // The flag is false unless the caller passes true; the shorter test constructor always
            // passes false.
            RefErrorIntroduced = refErrorIntroduced;
        }

        // Added for unit testing
        internal DefinedNameEdit(string name, string value1, string value2, string? scope) : this(name, value1, value2, null, scope, false)
        {

        }

        // Added for unit testing
        internal DefinedNameEdit(string name, string value1, string value2, string? scope, bool refErrorIntroduced) : this(name, value1, value2, null, scope, refErrorIntroduced)
        {

        }


        /// <summary>
        /// Gets the action of the change.
        /// </summary>
        public override ChangeAction Action
        {
            // The name itself is passed to the base twice because an edit keeps the name and
            // changes only its value.
            get { return ChangeAction.Edit; }
        }

        /// <summary>
        /// Gets the category of the change.
        /// </summary>
        public override ChangeCategory Category
        {
            // Defined-name edits are grouped with formula changes.
            get { return ChangeCategory.FormulaChange; }
        }

        /// <summary>
        /// Gets the text representation of the change.
        /// </summary>
        public override string Text
        {
            get { return "Defined name edit"; }
        }

        public override string ToString()
        {
            // DefinedName2 is printed, which is the same as DefinedName1 because the constructor
            // passes name for both.
            return $"DefinedNameChange: {DefinedName2}: {DefinedValue1} => {DefinedValue2}{(Worksheet != null ? " [" + Worksheet + "]" : "")}";
        }
    }
}
