/*
 * Compares the Power Query formulas of two workbooks and sorts them into deleted, inserted and
 * matching queries. Queries pair up first when both name and type agree, and the leftovers of
 * workbook1 and workbook2 become deleted and inserted. Each deleted query then seeks a renamed
 * counterpart among inserted queries of the same type and similar step count, by fuzzy ratio of
 * the formula text, and a found pair leaves both lists for the matches.
 */
using Aspose.Cells;
using Aspose.Cells.QueryTables;
using FuzzySharp;
using BellaTro.Compare.Model.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTro.Compare.Engine.Analysis
{
    internal class QueryAnalysis
    {
        private readonly List<PowerQueryFormula> _queries1;
        private readonly List<PowerQueryFormula> _queries2;

        public QueryAnalysis(Workbook workbook1, Workbook workbook2)
        {
            // A workbook with no data mashup or formulas yields an empty list, so every query on
            // the other side ends up inserted or deleted.
            _queries1 = workbook1.DataMashup?.PowerQueryFormulas?.ToList() ?? [];
            _queries2 = workbook2.DataMashup?.PowerQueryFormulas?.ToList() ?? [];
        }

        public QueryStructure GetStructure(System.Threading.CancellationToken cancellationToken)
        {
            // Deleted queries are queries that are present in workbook1 but not in workbook2
            var deletedQueries = _queries1
                .Where(q1 => !_queries2.Any(q2 => q2.Name == q1.Name && q2.Type == q1.Type))
                .OrderBy(x => (x.GroupName, x.Name))
                .ToList();

            // Inserted queries are queries that are present in workbook2 but not in workbook1
            var insertedQueries = _queries2
                .Where(q2 => !_queries1.Any(q1 => q1.Name == q2.Name && q1.Type == q2.Type))
                .OrderBy(x => (x.GroupName, x.Name))
                .ToList();

            cancellationToken.ThrowIfCancellationRequested();

            // Matching queries have the same names
            var matchingQueries = _queries1
                .SelectMany(q1 => _queries2, (q1, q2) => (Query1: q1, Query2: q2))
                .Where(q => q.Query1.Name == q.Query2.Name && q.Query1.Type == q.Query2.Type)
                .ToList();

            cancellationToken.ThrowIfCancellationRequested();

            foreach (var query1 in deletedQueries)
            {
                var bestScore = -1;
                PowerQueryFormula? bestMatch = null;
                // Deleted queries are walked in group-and-name order, so an earlier one claims an
                // inserted query first; 5 steps against 7 passes the step check, 5 against 8 does
                // not.
                foreach (var query2 in insertedQueries)
                {
                    // First try to match by type and steps count
                    if (query1.Name != query2.Name
                        && query1.Type == query2.Type
                        && Math.Abs(query1.PowerQueryFormulaItems.Count - query2.PowerQueryFormulaItems.Count) < 3)
                    {
                        // Try to match by formula definition
                        var score = Fuzz.Ratio(query1.FormulaDefinition, query2.FormulaDefinition);
                        // Fuzz.Ratio scores 0 to 100; 81 or more qualifies, 80 does not.
                        if (score > 80)
                        {
                            // The strict comparison keeps the earlier inserted query when scores
                            // tie.
                            if (score > bestScore)
                            {
                                bestScore = score;
                                bestMatch = query2;
                            }
                        }
                    }
                }
                if (bestMatch != null)
                {
                    matchingQueries.Add((query1, bestMatch));
                    // Removing the pick stops a later deleted query from pairing with it too.
                    insertedQueries.Remove(bestMatch);
                }
            }
            foreach (var match in matchingQueries)
            {
                // Name-and-type pairs were never in the deleted list, so removing them does
                // nothing; only fuzzy pairs leave it.
                deletedQueries.Remove(match.Query1);
            }

            cancellationToken.ThrowIfCancellationRequested();

            return new QueryStructure
            {
                InsertedQueries = insertedQueries,
                DeletedQueries = deletedQueries,
                MatchingQueries = matchingQueries
            };
        }
    }
}
