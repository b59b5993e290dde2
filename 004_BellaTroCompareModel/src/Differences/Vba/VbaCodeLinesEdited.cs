/*
 * Difference for a run of VBA code lines changed in a module. It reports an Edit action in the VBA
 * category and takes its line range from the base.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Vba
{
    public class VbaCodeLinesEdited : VbaCodeDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.VbaChanges;

        public VbaCodeLinesEdited(int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(startLineNumber, endLineNumber, changes)
        { }

        internal VbaCodeLinesEdited(string module, int startLineNumber, int endLineNumber, IEnumerable<VbaChange> changes)
            : base(module, startLineNumber, endLineNumber, changes)
        { }

        public override string Text => $"VBA code edited at line {(StartLineNumber != EndLineNumber ? $"{StartLineNumber} to {EndLineNumber}" : $"{StartLineNumber}")}";
    }
}
