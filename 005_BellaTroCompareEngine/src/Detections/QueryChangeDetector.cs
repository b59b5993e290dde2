/*
 * Converts a QueryStructure's inserted, deleted and matched queries into workbook changes. Inserts
 * are added first, then deletes, then renames. A matched pair produces a change only when the
 * names differ; nothing else about a matched query is compared here.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Query;
using BellaTro.Compare.Model.DTO;
using Aspose.Cells.QueryTables;

namespace BellaTro.Compare.Engine.Detections;

public class QueryChangeDetector
{
    private readonly QueryStructure _queryStructure;
    private List<WorkbookChange> _changes;

    public QueryChangeDetector(QueryStructure queryStructure)
    {
        _queryStructure = queryStructure;
    }

    public List<WorkbookChange> DetectChanges(CancellationToken cancellationToken)
    {
        _changes = new List<WorkbookChange>();

        DetectInsertsAndDeletes();
        cancellationToken.ThrowIfCancellationRequested();
        
        DetectRenames();
        cancellationToken.ThrowIfCancellationRequested();

        return _changes;
    }
    
    private void DetectInsertsAndDeletes()
    {
        _changes.AddRange(_queryStructure.InsertedQueries.Select(query => new QueryInsert(query.Name)));
        _changes.AddRange(_queryStructure.DeletedQueries.Select(query => new QueryDelete(query.Name)));
    }
    
    private void DetectRenames()
    {
        // Names are compared with ordinal, case-sensitive Equals, so "Sales" matched with "sales"
        // yields a QueryRename.
        _changes.AddRange(_queryStructure.MatchingQueries
            .Where(match => !match.Item1.Name.Equals(match.Item2.Name))
            .Select(match => new QueryRename(match.Item1.Name, match.Item2.Name)));
    }
}
