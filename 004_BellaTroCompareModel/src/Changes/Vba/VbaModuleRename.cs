/*
 * Records a VBA module renamed between versions, as an edit in the VBA category. VbaChange
 * receives the new name, while Value1 and Value2 hold the old and new names. ToString prints these
 * two names with an arrow, and IsHidden returns true.
 */
namespace BellaTro.Compare.Model.Changes.Vba
{
    /// <summary>
    /// Represents a change in a workbook to the renaming of a VBA module.
    /// </summary>
    public class VbaModuleRename(string module1, string module2) : VbaChange(module2)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Edit; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.VbaChange; }
        }

        public override string Text
        {
            get { return "VBA module rename"; }
        }

        public override object? Value1 { get; } = module1;

        public override object? Value2 { get; } = module2;

        public override bool IsHidden
        {
            get { return true; }
        }

        public override string ToString()
        {
            return $"VbaModuleRename: {Value1} => {Value2}";
        }
    }
}
