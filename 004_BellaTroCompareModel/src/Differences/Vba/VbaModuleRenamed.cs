/*
 * Difference for a VBA module renamed between versions. It reports an Edit action in the VBA
 * category, and its DisplayType is NoChanges.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Vba
{
    public class VbaModuleRenamed : VbaDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.NoChanges;

        public VbaModuleRenamed(IEnumerable<VbaChange> changes)
            : base(changes)
        { }

        internal VbaModuleRenamed(string module, IEnumerable<VbaChange> changes)
            : base(module, changes)
        {
        }

        /// <summary>
        /// Reads only the first change, using Value1 as the old name and Value2 as the new one, so
        /// the list needs at least one change.
        /// </summary>
        public override string Text => $"VBA module '{Changes[0].Value1}' was renamed to '{Changes[0].Value2}'";
    }
}
