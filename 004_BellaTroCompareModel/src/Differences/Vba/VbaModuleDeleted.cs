/*
 * Difference for a VBA module removed between versions. It reports a Delete action in the VBA
 * category, is shown with VBA changes, and names the module held by the base.
 */
using BellaTro.Compare.Model.Changes;
using System.Collections.Generic;

namespace BellaTro.Compare.Model.Differences.Vba
{
    public class VbaModuleDeleted : VbaDifference
    {
        public override ChangeAction Action => ChangeAction.Delete;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.VbaChanges;

        public VbaModuleDeleted(IEnumerable<VbaChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The internal overload also hands the module name to the base. The public one passes only
        /// the changes.
        /// </summary>
        internal VbaModuleDeleted(string module, IEnumerable<VbaChange> changes)
            : base(module, changes)
        { }

        public override string Text => $"VBA module '{Module}' was deleted";
    }
}
