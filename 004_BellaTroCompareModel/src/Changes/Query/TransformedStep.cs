namespace BellaTro.Compare.Model.Changes.Query
{
    /// <summary>
    /// Holds the transformed forms of a query step before and after an edit.
    /// </summary>
    public class TransformedStep
    {
        /// <summary>
        /// Both sides are settable and may stay null.
        /// </summary>
        public string? Step1 { get; set; }

        public string? Step2 { get; set; }
    }
}
