/*
 * Groups VBA code changes for a run of added lines into one Insert difference in the VBA category,
 * shown with VBA changes. The base keeps the start and end line numbers that the text reports.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Vba
{
    /// <summary>
    /// Represents a difference where lines of VBA code were added 
    /// </summary>
    public class VbaCodeLinesInserted : VbaCodeDifference
    {
        public override ChangeAction Action => ChangeAction.Insert;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.VbaChanges;

        public VbaCodeLinesInserted(int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(startLineNumber, endLineNumber, changes)
        { }

        /// <summary>
        /// The internal overload also hands the module name to the base. The public one passes only
        /// the lines and changes.
        /// </summary>
        internal VbaCodeLinesInserted(string module, int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(module, startLineNumber, endLineNumber, changes)
        { }

        public override string Text => $"VBA code inserted at line {(StartLineNumber != EndLineNumber ? $"{StartLineNumber} to {EndLineNumber}" : $"{StartLineNumber}")}";
    }
}
