/*
 * Records a query step whose name or formula differs between the two versions, as an edit in the
 * query category. Both sides of step and formula go to QueryItemChange along with diffIndex. An
 * optional TransformedStep is kept beside them, and ToString picks one of three layouts depending
 * on what changed.
 */
namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Represents editing of a step or formula in a query.
    /// </summary>
    public class QueryItemEdit(string query, string step1, string formula1, string step2, string formula2, TransformedStep? transformedStep, int diffIndex) : QueryItemChange(query, step1, formula1, step2, formula2, diffIndex)
    {
        /// <summary>
        /// Gets the transformed step of the query.
        /// </summary>
        public TransformedStep? TransformedStep { get; } = transformedStep;

        // Added for unit testing
        internal QueryItemEdit(string query, string step1, string formula1, string step2, string formula2) : this(query, step1, formula1, step2, formula2, null, 0)
        {
            TransformedStep = null;
        }

        public override ChangeAction Action
        {
            get { return ChangeAction.Edit; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.QueryChange; }
        }

        public override string Text
        {
            get { return "Query step edit"; }
        }

        public override string ToString()
        {
            // Step name unchanged, so only the formulas are shown. For example, query Q, step
            // Source and formulas a and b give "QueryItemEdit, Q: Source: a => b".
            if (Step1 == Step2)
            {
                return $"{nameof(QueryItemEdit)}, {Query}: {Step2}: {Formula1} => {Formula2}";
            }
            // The name differs but the formula is identical, so the rename is shown and the
            // formula appears once.
            if (Step1 != Step2 && Formula1 == Formula2)
            {
                return $"{nameof(QueryItemEdit)}, {Query}: {Step1} => {Step2}: {Formula2}";
            }
            // Both the name and the formula differ, so both arrows are shown.
            return $"{nameof(QueryItemEdit)}, {Query}: {Step1} => {Step2}: {Formula1} => {Formula2}";
        }
    }
}
