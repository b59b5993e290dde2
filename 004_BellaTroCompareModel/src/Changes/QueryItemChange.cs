using System;

namespace BellaTro.Compare.Model.Changes
{
    /// <summary>
    /// A change to one applied step or parameter of a query. Which constructor is used decides
    /// which fields are filled.
    /// </summary>
    public abstract class QueryItemChange : QueryChange
    {
        /// <summary>
        /// Query originating step before change (Applied Steps item)
        /// Null if change is insert or parameter.
        /// </summary>
        public string Step1 { get; }

        /// <summary>
        /// Query new step after change (Applied Steps item)
        /// Null if change is delete or parameter.
        /// </summary>
        public string Step2 { get; }

        /// <summary>
        /// Query originating formula before change
        /// Null if change is insert or parameter.
        /// </summary>
        public string Formula1 { get; }

        /// <summary>
        /// Query new formula after change
        /// Null if change is delete or parameter.
        /// </summary>
        public string Formula2 { get; }

        /// <summary>
        /// Original parameter value.
        /// Null if not parameter.
        /// </summary>
        public string ParameterValue1 { get; }

        /// <summary>
        /// New parameter value.
        /// Null if not parameter.
        /// </summary>
        public string ParameterValue2 { get; }

        /// <summary>
        /// Not part of equality or hashing, so two changes at different indices with the same
        /// content compare equal.
        /// </summary>
        public int DiffIndex { get; }

        /// <inheritdoc />
        public override object Value1 { get; }

        /// <inheritdoc />
        public override object Value2 { get; }

        /// <summary>
        /// Step constructor. The parameter values stay null.
        /// </summary>
        protected QueryItemChange(string query, string step1, string formula1, string step2, string formula2, int diffIndex) : base(query)
        {
            Step1 = step1;
            Step2 = step2;
            Formula1 = formula1;
            Formula2 = formula2;
            DiffIndex = diffIndex;

            // A side is only set when both its step and its formula are present; for example step
            // "Filtered" with formula "Table.Select(x)" gives "Filtered = Table.Select(x)". For an
            // insert Value1 is null, for a delete Value2 is null.
            Value1 = (Step1 != null && Formula1 != null) ? Step1 + " = " + Formula1 : null;
            Value2 = (Step2 != null && Formula2 != null) ? Step2 + " = " + Formula2 : null;
        }

        /// <summary>
        /// Parameter constructor. The steps and formulas stay null and the values are the raw
        /// parameter values.
        /// </summary>
        protected QueryItemChange(string query, string parameterValue1, string parameterValue2) : base(query)
        {
            ParameterValue1 = parameterValue1;
            ParameterValue2 = parameterValue2;

            Value1 = ParameterValue1;
            Value2 = ParameterValue2;
        }

        /// <inheritdoc />
        public override bool Equals(object obj) =>
            obj is QueryItemChange other
            && GetType() == other.GetType()
            && Object.Equals(Worksheet, other.Worksheet)
            && Object.Equals(Query, other.Query)
            && Object.Equals(Step1, other.Step1)
            && Object.Equals(Step2, other.Step2)
            && Object.Equals(Formula1, other.Formula1)
            && Object.Equals(Formula2, other.Formula2)
            && Object.Equals(ParameterValue1, other.ParameterValue1)
            && Object.Equals(ParameterValue2, other.ParameterValue2);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Worksheet, Query, Step1, Step2, Formula1, Formula2, ParameterValue1, ParameterValue2);
    }
}
