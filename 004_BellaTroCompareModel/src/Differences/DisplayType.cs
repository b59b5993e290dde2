/*
 * Kinds of change group to display, including a no-changes state.
 */
namespace BellaTro.Compare.Model.Differences;

public enum DisplayType
{
    NoChanges,
    CellChanges,
    DefinedNameChanges,
    WorksheetChanges,
    QueryChanges,
    VbaChanges
}
