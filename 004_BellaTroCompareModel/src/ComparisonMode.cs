/*
 * Names the two comparison modes a caller can choose: Default and Basic.
 */
namespace BellaTro.Compare.Model;
public enum ComparisonMode
{
    Default,
    Basic
}
