/*
 * Difference for a VBA module added between versions. It reports an Insert action in the VBA
 * category, is shown with VBA changes, and names the module held by the base.
 */
using System.Collections.Generic;

using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Vba
{
    public class VbaModuleInserted : VbaDifference
    {
        public override ChangeAction Action => ChangeAction.Insert;

        public override DifferenceCategory Category => DifferenceCategory.VbaDifference;

        public override DisplayType DisplayType => DisplayType.VbaChanges;

        public VbaModuleInserted(IEnumerable<VbaChange> changes)
            : base(changes)
        { }

        /// <summary>
        /// The internal overload also hands the module name to the base. The public one passes only
        /// the changes.
        /// </summary>
        internal VbaModuleInserted(string module, IEnumerable<VbaChange> changes)
            : base(module, changes)
        { }

        public override string Text => $"VBA module '{Module}' was inserted";
    }
}
