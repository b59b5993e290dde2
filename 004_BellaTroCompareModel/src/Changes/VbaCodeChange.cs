/*
 * Records one VBA code change in a module. The old and new code text become Value1 and Value2, and
 * each side has its own optional line number. Equality adds both line numbers to the inherited
 * comparison, so the same text at different lines stays distinct. DiffIndex is left out of Equals
 * and GetHashCode.
 */
using System;

namespace BellaTro.Compare.Model.Changes
{
    public abstract class VbaCodeChange : VbaChange
    {
        /// <summary>
        /// Set only in the constructor, from the code arguments as given.
        /// </summary>
        public override object Value1 { get; }
        public override object Value2 { get; }

        /// <summary>
        /// The code line number involved in the change 1.
        /// </summary>
        public int? LineNumber1 { get; }

        /// <summary>
        /// The code line number involved in the change 2.
        /// </summary>
        public int? LineNumber2 { get; }
        public int DiffIndex { get; }

        /// <summary>
        /// The line numbers are nullable, so one side can carry no line. Nothing checks them
        /// against the code values.
        /// </summary>
        protected VbaCodeChange(string module, string code1, string code2, int? lineNumber1, int? lineNumber2, int diffIndex) : base(module)
        {
            Value1 = code1;
            Value2 = code2;
            LineNumber1 = lineNumber1;
            LineNumber2 = lineNumber2;
            DiffIndex = diffIndex;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) => 
            obj is VbaCodeChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(Module, other.Module)
            && Object.Equals(Value1, other.Value1)
            && Object.Equals(Value2, other.Value2)
            && Object.Equals(LineNumber1, other.LineNumber1)
            && Object.Equals(LineNumber2, other.LineNumber2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Module, Value1, Value2, LineNumber1, LineNumber2);
    }
}
