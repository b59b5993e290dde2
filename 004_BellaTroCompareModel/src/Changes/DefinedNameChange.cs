using System;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// Represents a change to a Named Range or Name in an Excel document
    /// </summary>
    public abstract class DefinedNameChange : WorkbookChange
    {
        /// <summary>
        /// The original Named Range or Name
        /// </summary>
        public string DefinedName1 { get; }

        /// <summary>
        /// The edited Named Range or Name
        /// </summary>
        public string DefinedName2 { get; }

        /// <summary>
        /// The original value of the Named Range or Name
        /// </summary>
        public string DefinedValue1 { get; }

        /// <summary>
        /// The edited value of the Named Range or Name
        /// </summary>
        public string DefinedValue2 { get; }

        /// <inheritdoc />
        public override object Value1 => DefinedName1 == null || DefinedValue1 == null
            ? null
            : DefinedName1 + ": " + DefinedValue1;

        /// <inheritdoc />
        public override object Value2 => DefinedName2 == null || DefinedValue2 == null
            ? null
            : DefinedName2 + ": " + DefinedValue2;

        /// <inheritdoc />
        protected DefinedNameChange(string name1, string name2, string value1, string value2, string scope) : base(scope)
        {
            // The parts are stored separately so that equality compares names and values
            // individually, not the combined text.
            DefinedName1 = name1;
            DefinedName2 = name2;
            DefinedValue1 = value1;
            // If a name or its value is null, the matching Value1 or Value2 becomes null and is
            // left out when writing JSON. For example, a name "Rate" with value "=A1" gives "Rate:
            // =A1".
            DefinedValue2 = value2;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) =>
            obj is DefinedNameChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(DefinedName1, other.DefinedName1)
            && Object.Equals(DefinedName2, other.DefinedName2)
            && Object.Equals(DefinedValue1, other.DefinedValue1)
            && Object.Equals(DefinedValue2, other.DefinedValue2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, DefinedName1, DefinedName2, DefinedValue1, DefinedValue2);
    }
}
