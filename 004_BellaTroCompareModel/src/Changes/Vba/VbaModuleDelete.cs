/*
 * Records a VBA module removed from a workbook, as a delete in the VBA category. Only the module
 * name is carried, through VbaChange. Both values are null and IsHidden returns true, so no
 * before-and-after content is held. ToString prefixes the module name.
 */
namespace BellaTro.Compare.Model.Changes.Vba
{
    /// <summary>
    /// Represents a deletion of a VBA module in a workbook.
    /// </summary>
    public class VbaModuleDelete(string module) : VbaChange(module)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Delete; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.VbaChange; }
        }

        public override string Text
        {
            get { return "VBA module delete"; }
        }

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
            return "VbaModuleDelete: " + Module;
        }
    }
}
