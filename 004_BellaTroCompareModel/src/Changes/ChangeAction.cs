/*
 * Kinds of change an item represents: added, modified or removed.
 */
namespace BellaTro.Compare.Model.Changes;

public enum ChangeAction
{
    Insert,
    Edit,
    Delete
}
