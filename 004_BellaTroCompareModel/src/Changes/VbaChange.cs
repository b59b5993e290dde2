/*
 * Base for workbook-level changes inside a VBA module. Equality and hashing use the concrete type,
 * the module name, Worksheet and both values, so equal changes collapse in hash-based sets.
 */
using System;

namespace BellaTro.Compare.Model.Changes
{
    public abstract class VbaChange : WorkbookChange
    {
        /// <summary>
        /// Module where change took place
        /// </summary>
        public string Module { get; }

        /// <summary>
        /// Passes null, so Worksheet is null for every VBA change.
        /// </summary>
        protected VbaChange(string module) : base(null)
        {
            Module = module;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) => 
            obj is VbaChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(Module, other.Module)
            && Object.Equals(Value1, other.Value1)
            && Object.Equals(Value2, other.Value2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Module, Value1, Value2);
    }
}
