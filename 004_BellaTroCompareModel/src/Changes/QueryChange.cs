/*
 * Base for workbook-level changes tied to a named query instead of a worksheet. Equality and
 * hashing combine the concrete type, the query name, the inherited Worksheet and both values.
 */
using System;

namespace BellaTro.Compare.Model.Changes
{
    public abstract class QueryChange : WorkbookChange
    {
        /// <summary>
        /// Query name where the change took place
        /// </summary>
        public string Query { get; }

        /// <summary>
        /// Passes null, so Worksheet is null for every query change.
        /// </summary>
        protected QueryChange(string query) : base(null)
        {
            this.Query = query;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) => 
            obj is QueryChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(Query, other.Query)
            && Object.Equals(Value1, other.Value1)
            && Object.Equals(Value2, other.Value2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Query, Value1, Value2);
    }
}
