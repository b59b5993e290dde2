/*
 * Exposes only the ChangeAction of an item: insert, edit or delete.
 */
using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model;

public interface ICountable
{
    ChangeAction Action { get; }
}
