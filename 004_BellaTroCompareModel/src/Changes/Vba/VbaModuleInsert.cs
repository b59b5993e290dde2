/*
 * Records a VBA module added to a workbook, as an insert in the VBA category. Only the module name
 * goes to VbaChange, and IsHidden returns true. ToString prefixes the module name.
 */
namespace BellaTro.Compare.Model.Changes.Vba
{
    /// <summary>
    /// Represents an insertion of a VBA module in a workbook.
    /// </summary>
    public class VbaModuleInsert(string module) : VbaChange(module)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Insert; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.VbaChange; }
        }

        public override string Text
        {
            get { return "VBA module insert"; }
        }

        /// <summary>
        /// Null on both sides; this record holds no module content.
        /// </summary>
        public override object? Value1
        {
            get { return null; }
        }

        public override object? Value2
        {
            get { return null; }
        }

        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return "VbaModuleInsert: " + Module;
        }
    }
}
