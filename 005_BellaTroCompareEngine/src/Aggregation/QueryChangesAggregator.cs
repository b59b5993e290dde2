/*
 * Turns the recorded item changes of each matched query pair into at most one difference, keyed by
 * the query's name on the second side. GenerateDifferences picks a parameter-edit difference when
 * there is a single change carrying a parameter value. Any other non-empty change list goes to
 * AggregateQueryItemChanges, which classifies it as deleted, inserted or edited.
 */
using System.Collections.Generic;
using BellaTro.Compare.Model;
using System.Linq;
using Aspose.Cells.QueryTables;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Model.Differences.Query;
using System.Threading;

namespace BellaTro.Compare.Engine.Aggregation
{
    public class QueryChangesAggregator
    {
        private readonly Dictionary<string, List<QueryItemChange>> _queryItemChanges;
        private readonly QueryStructure _queryStructure;

        public QueryChangesAggregator(Dictionary<string, List<QueryItemChange>> queryItemChanges, QueryStructure queryStructure)
        {
            _queryItemChanges = queryItemChanges;
            _queryStructure = queryStructure;
        }

        public Dictionary<string, List<ExcelDifference>> GenerateDifferences(CancellationToken cancellationToken)
        {
            var result = new Dictionary<string, List<ExcelDifference>>();

            // Changes are looked up by the second query's name, so a name missing from the change
            // map throws KeyNotFoundException, and two pairs sharing that name make result.Add
            // throw.
            foreach (var (queryItem1, queryItem2) in _queryStructure.MatchingQueries)
            {
                var queryChanges = _queryItemChanges[queryItem2.Name];
                var differences = new List<ExcelDifference>();

                // special case: query parameters are edited
                var isParameterValueEdit = queryChanges.Count == 1 && (queryChanges[0].ParameterValue1 != null || queryChanges[0].ParameterValue2 != null);

                // A query without changes still gets an entry, holding an empty list.
                if (queryChanges.Count > 0)
                {
                    differences.Add(isParameterValueEdit ? new QueryParameterEdited(queryChanges) : AggregateQueryItemChanges(queryChanges));
                }

                result.Add(queryItem2.Name, differences);
                cancellationToken.ThrowIfCancellationRequested();
            }

            return result;
        }

        /// <summary>
        /// Needs a non-empty list, since All is true on an empty one and would report a deletion;
        /// any mix of actions falls through to QueryItemsEdited.
        /// </summary>
        private ExcelDifference AggregateQueryItemChanges(List<QueryItemChange> queryChanges)
        {
            if (queryChanges.All(change => change.Action == ChangeAction.Delete))
            {
                return new QueryItemsDeleted(queryChanges);
            }

            if (queryChanges.All(change => change.Action == ChangeAction.Insert))
            {
                return new QueryItemsInserted(queryChanges);
            }

            return new QueryItemsEdited(queryChanges);
        }
    }
}
