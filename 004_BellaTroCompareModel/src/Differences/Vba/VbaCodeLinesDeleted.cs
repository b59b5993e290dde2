/*
 * Difference for a run of VBA code lines removed from a module. It reports a Delete action in the
 * VBA category and takes its line range from the base.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Vba
{
    public class VbaCodeLinesDeleted : VbaCodeDifference
    {
        public override ChangeAction Action => ChangeAction.Delete;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.VbaChanges;

        public VbaCodeLinesDeleted(int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(startLineNumber, endLineNumber, changes)
        { }

        internal VbaCodeLinesDeleted(string module, int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(module, startLineNumber, endLineNumber, changes)
        { }

        public override string Text => $"VBA code deleted at line {(StartLineNumber != EndLineNumber ? $"{StartLineNumber} to {EndLineNumber}" : $"{StartLineNumber}")}";
    }
}
