/*
 * Summarises a mix of step inserts, deletes and edits in one query as a single Edit difference.
 * The text counts the changes by their own Action and lists only the groups that are above zero,
 * in the fixed order inserted, deleted, edited.
 */
using System.Collections.Generic;
using System.Linq;

using BellaTro.Compare.Model.Changes;

namespace BellaTro.Compare.Model.Differences.Query
{
    public class QueryItemsEdited : QueryDifference
    {
        public override ChangeAction Action => ChangeAction.Edit;

        public override DifferenceCategory Category => DifferenceCategory.QueryDifference;

        public override DisplayType DisplayType => DisplayType.QueryChanges;

        public QueryItemsEdited(IEnumerable<QueryChange> changes)
            : base(changes)
        { }

        internal QueryItemsEdited(string query, IEnumerable<QueryChange> changes)
          : base(query, changes)
        { }

        /// <summary>
        /// Each count walks the whole list again every time Text is read.
        /// </summary>
        private int InsertedCount => Changes.Count(x => x.Action == ChangeAction.Insert);
        private int DeletedCount => Changes.Count(x => x.Action == ChangeAction.Delete);
        private int EditedCount => Changes.Count(x => x.Action == ChangeAction.Edit);

        /// <summary>
        /// Example: 2 inserts, 0 deletes and 1 edit give "2 steps inserted, 1 step edited". If no
        /// change has any of the three actions, the text is empty.
        /// </summary>
        public override string Text => string.Join(
            ", ",
            new[] {
                (InsertedCount, "inserted"),
                (DeletedCount, "deleted"),
                (EditedCount, "edited")
            }
            .Where(x => x.Item1 > 0)
            .Select(x => $"{x.Item1}" + (x.Item1 == 1 ? " step " : " steps ") + $"{x.Item2}")
        );
    }
}
