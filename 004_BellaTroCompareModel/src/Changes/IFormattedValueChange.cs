/*
 * Display text and number formats for both sides of a cell change.
 */
namespace BellaTro.Compare.Model.Changes;

public interface IFormattedValueChange
{
    string FormattedValue1 { get; }
    string FormattedValue2 { get; }
    string NumberFormat1 { get; }
    string NumberFormat2 { get; }
}
