/*
 * Builds side-by-side Power Query detail lists for two Aspose.Cells workbooks and annotates them
 * from an existing ComparisonResult. GetDetails reads each workbook's queries into dictionaries
 * keyed by query name. It then runs two passes over the same dictionary entries: one sets an
 * overall status from the workbook-level query changes, and the other sets insert, edit and delete
 * counts from the query differences and the query structure. GetQueryStructure separately flattens
 * the result's query structure into names only.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.Differences.Query;

namespace BellaTro.Compare.API.Response;

using System;
using System.Collections.Generic;
using System.Linq;
using Compare.Model;
using Aspose.Cells;
using Models;
using Aspose.Cells.QueryTables;

public class QueryDetailsExtractor
{
    /// <summary>
    /// The file1 side is the only one that can be marked Deleted, and the file2 side the only one
    /// that can be marked Inserted.
    /// </summary>
    private readonly Workbook _file1;
    private readonly Workbook _file2;
    private readonly ComparisonResult _result;

    public QueryDetailsExtractor(Workbook file1, Workbook file2, ComparisonResult result)
    {
        _file1 = file1;
        _file2 = file2;
        _result = result;
    }

    public (List<QueryDetails> file1, List<QueryDetails> file2) GetDetails()
    {
        // ToDictionary throws if a workbook holds two queries with the same name, and the status
        // passes look entries up by these keys.
        var queriesFile1 = GetQueryDetails(_file1).ToDictionary(x => x.Name);
        var queriesFile2 = GetQueryDetails(_file2).ToDictionary(x => x.Name);
        SetQueryStatus(queriesFile1, queriesFile2);
        SetQueryContentStatus(queriesFile1, queriesFile2);

        return (queriesFile1.Values.ToList(), queriesFile2.Values.ToList());
    }

    private IEnumerable<QueryDetails> GetQueryDetails(Workbook workbook)
    {
        // A workbook with no data mashup or no formulas yields an empty sequence rather than null.
        var queries = (workbook.DataMashup?.PowerQueryFormulas?.ToList()) ?? [];
        // The connection name comes from the first data connection whose formula equals this
        // query, or is null if there is none. The slug is the name plus ".qry", so "Sales" becomes
        // "Sales.qry".
        return queries.Select(query => new QueryDetails
        {
            Name = query.Name,
            Slug = query.Name + ".qry",
            ConnectionName = workbook.DataConnections.Find(x => query.Equals(x.PowerQueryFormula))?.Name,
            QueryItems = query.PowerQueryFormulaItems.ToDictionary(item => item.Name, item => item.Value),
            Formula = query.FormulaDefinition,
            Type = (Compare.Model.DTO.QueryType)query.Type,
            Group = query.GroupName
        });
    }

    private void SetQueryStatus(Dictionary<string, QueryDetails> queriesFile1, Dictionary<string, QueryDetails> queriesFile2)
    {
        var queryChanges = _result
            .WorkbookChanges
            .Where(x => x.Category == ChangeCategory.QueryChange)
            .Cast<QueryChange>();

        // Grouping by query name gives each query a single status, even when it has several
        // changes.
        var groupedChanges = queryChanges.GroupBy(
            x => x.Query
        );

        foreach (var grouping in groupedChanges)
        {
            var query = grouping.Key;

            // Insert wins over delete, and delete wins over edit. Indexing throws
            // KeyNotFoundException if that workbook lacks the name.
            if (grouping.Any(x => x.Action == ChangeAction.Insert))
            {
                queriesFile2[query].Status = QueryStatus.Inserted;
                continue;
            }

            if (grouping.Any(x => x.Action == ChangeAction.Delete))
            {
                queriesFile1[query].Status = QueryStatus.Deleted;
                continue;
            }

            // Any remaining group counts as an edit, and its pair is found by the file2 name.
            // Single throws unless exactly one pair matches. Both sides are marked because the
            // names can differ: the pair ("A","B") marks A in file1 and B in file2.
            var (queryFile1, queryFile2) = _result
                .QueryStructure
                .MatchingQueries
                .Single(x => x.Item2.Name.Equals(query));

            queriesFile1[queryFile1.Name].Status = QueryStatus.Edited;
            queriesFile2[queryFile2.Name].Status = QueryStatus.Edited;
        }
    }

    private void SetQueryContentStatus(Dictionary<string,QueryDetails> queriesFile1, Dictionary<string, QueryDetails> queriesFile2)
    {
        var workbookDiffs = _result.WorkbookDifferences;
        
        // Matching queries
        foreach (var (queryFile1, queryFile2) in _result.QueryStructure.MatchingQueries)
        {
            // Differences are keyed by the file2 name. Both sides receive the same
            // QueryContentStatus instance, so a later change to one shows on the other.
            var changes = _result.QueryDifferences[queryFile2.Name];
            var contentStatus = new QueryContentStatus
            {
                Insertions = changes.Count(x => x.Action == ChangeAction.Insert),
                Edits = changes.Count(x => x.Action == ChangeAction.Edit),
                Deletions = changes.Count(x => x.Action == ChangeAction.Delete)
            };

            queriesFile1[queryFile1.Name].ContentStatus = contentStatus;
            queriesFile2[queryFile2.Name].ContentStatus = contentStatus;
        }

        // Inserted queries
        foreach (var query in _result.QueryStructure.InsertedQueries)
        {
            // An inserted query counts as one insertion if a matching QueryInserted difference
            // exists, and zero otherwise.
            var qInserted = workbookDiffs
                .OfType<QueryInserted>()
                .FirstOrDefault(x => x.Query.Equals(query.Name));
            
            queriesFile2[query.Name].ContentStatus = new QueryContentStatus
            {
                Insertions = qInserted != null ? 1 : 0,
                Edits = 0,
                Deletions = 0
            };
        }

        // Deleted queries
        foreach (var query in _result.QueryStructure.DeletedQueries)
        {
            // Mirrors the inserted case: one deletion if a matching QueryDeleted exists, else
            // zero.
            var qDeleted = workbookDiffs
                .OfType<QueryDeleted>()
                .FirstOrDefault(x => x.Query.Equals(query.Name));

            queriesFile1[query.Name].ContentStatus = new QueryContentStatus
            {
                Insertions = 0,
                Edits = 0,
                Deletions = qDeleted != null ? 1 : 0
            };
        }
    }

    public QueryStructure GetQueryStructure()
    {
        // Keeps the result's order and does not depend on GetDetails having run first.
        return new QueryStructure
        {
            DeletedQueries = _result.QueryStructure.DeletedQueries.Select(x => x.Name).ToList(),
            InsertedQueries = _result.QueryStructure.InsertedQueries.Select(x => x.Name).ToList(),
            MatchingQueries = _result.QueryStructure.MatchingQueries.Select(
                x => new MatchingQuery { Name1 = x.Item1.Name, Name2 = x.Item2.Name }
            ).ToList()
        };
    }
}
