/*
 * Records a defined name whose name changed but whose value did not, as an edit in the formula
 * category. The same value is passed to DefinedNameChange for both sides, together with the old
 * and new names and the scope. ToString appends the worksheet in brackets when Worksheet is not
 * null.
 */
namespace BellaTro.Compare.Model.Changes.Workbook
{
    /// <summary>
    /// Represents a change in a workbook where a defined name is renamed.
    /// </summary>
    public class DefinedNameRename(string name1, string name2, string value, string scope) : DefinedNameChange(name1, name2, value, value, scope)
    {
        public override ChangeAction Action
        {
            get { return ChangeAction.Edit; }
        }

        public override ChangeCategory Category
        {
            get { return ChangeCategory.FormulaChange; }
        }

        public override string Text
        {
            get { return "Defined name rename"; }
        }

        public override string ToString()
        {
            return $"DefinedNameRename: {DefinedName1} => {DefinedName2}: {DefinedValue2}{(Worksheet != null ? " [" + Worksheet + "]" : "")}";
        }
    }
}
