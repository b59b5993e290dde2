/*
 * Difference groups, matching ChangeCategory's six members one to one.
 */
namespace BellaTro.Compare.Model.Differences;

public enum DifferenceCategory
{
    DataDifference,
    FormulaDifference,
    DataOrFormulaDifference,
    StructureDifference,
    QueryDifference,
    VbaDifference
}
