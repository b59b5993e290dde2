/*
 * Kinds of query item: formula, function or parameter.
 */
namespace BellaTro.Compare.Model.DTO;

public enum QueryType
{
    Formula,
    Function,
    Parameter
}
