/*
 * Turns flat workbook-level changes into grouped difference objects. GenerateDifferences groups
 * the changes by runtime type and builds differences for each recognised type. Worksheet, query
 * and VBA module inserts and deletes also pull in their detail changes from dictionaries keyed by
 * worksheet, query or module name. Results go into five category lists that are joined in a fixed
 * order at the end. The constructor only stores references to the inputs, and later calls only
 * read them.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Query;
using BellaTro.Compare.Model.Changes.Vba;
using BellaTro.Compare.Model.Changes.Workbook;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.Differences.Query;
using BellaTro.Compare.Model.Differences.Vba;
using BellaTro.Compare.Model.Differences.Workbook;

namespace BellaTro.Compare.Engine.Aggregation;

public class WorkbookChangesAggregator
{
    /// <summary>
    /// Top-level changes; each one is routed to a category list by its runtime type.
    /// </summary>
    private readonly List<WorkbookChange> _workbookChanges;
    /// <summary>
    /// Keyed by worksheet name, matched against the Worksheet of a WorksheetInsert or
    /// WorksheetDelete.
    /// </summary>
    private readonly Dictionary<string, List<CellChange>> _cellChanges;
    /// <summary>
    /// Keyed by query name, matched against the Query of a QueryInsert or QueryDelete.
    /// </summary>
    private readonly Dictionary<string, List<QueryItemChange>> _queryChanges;
    /// <summary>
    /// Keyed by module name, matched against the Module of a VbaModuleInsert or VbaModuleDelete.
    /// </summary>
    private readonly Dictionary<string, List<VbaCodeChange>> _vbaChanges;

    /// <summary>
    /// Groups the different changes into differences.
    /// </summary>
    public WorkbookChangesAggregator(
        List<WorkbookChange> workbookChanges,
        Dictionary<string, List<CellChange>> cellChanges,
        Dictionary<string, List<QueryItemChange>> queryChanges,
        Dictionary<string, List<VbaCodeChange>> vbaChanges
    )
    {
        _workbookChanges = workbookChanges;
        _cellChanges = cellChanges;
        _queryChanges = queryChanges;
        _vbaChanges = vbaChanges;
    }

    public List<ExcelDifference> GenerateDifferences(CancellationToken cancellationToken)
    {
        // Output order is workbook, property, query, VBA, then defined name differences, whatever
        // order the change types appear in.
        List<ExcelDifference> workbookDifferences = new();
        List<ExcelDifference> propertyDifferences = new();
        List<ExcelDifference> queryDifferences = new();
        List<ExcelDifference> definedNameDifferences = new();
        List<ExcelDifference> vbaDifferences = new();

        // Groups use the exact runtime type, so a type not tested below falls through every branch
        // and yields no difference.
        foreach (IGrouping<Type, WorkbookChange> changes in _workbookChanges.GroupBy(x => x.GetType()))
        {
            // Process specific changes

            if (changes.Key == typeof(WorksheetInsert))
            {
                workbookDifferences.AddRange(changes
                    .Cast<WorksheetInsert>()
                    .Select(change =>
                    {
                        // A sheet with detail changes gets a full difference with the insert
                        // first, followed by its cell changes; for example, an insert plus three
                        // cell changes makes one difference of four changes. Without detail
                        // changes it becomes an EmptyWorksheetInserted holding only the insert.
                        var cellChanges = GetAllCellChanges(change.Worksheet);
                        if (cellChanges.Any())
                        {
                            return (WorksheetDifference)new WorksheetInserted(cellChanges.Cast<ExcelChange>().Prepend(change));
                        }

                        return new EmptyWorksheetInserted(new[] { change });
                    }));
            }
            else if (changes.Key == typeof(WorksheetDelete))
            {
                workbookDifferences.AddRange(changes
                    .Cast<WorksheetDelete>()
                    .Select(change =>
                    {
                        // Same split as inserts: the delete is placed first, followed by the
                        // sheet's cell changes, or it becomes an EmptyWorksheetDeleted if there
                        // are none.
                        var cellChanges = GetAllCellChanges(change.Worksheet);
                        if (cellChanges.Any())
                        {
                            return (WorksheetDifference)new WorksheetDeleted(cellChanges.Cast<ExcelChange>().Prepend(change));
                        }

                        return new EmptyWorksheetDeleted(new[] { change });
                    }));
            }
            else if (changes.Key == typeof(WorksheetHidden))
            {
                // All hidden sheets in the group share one difference, so three hidden sheets give
                // one WorksheetsHidden rather than three.
                propertyDifferences.Add(new WorksheetsHidden(changes));
            }
            else if (changes.Key == typeof(WorksheetVisible))
            {
                propertyDifferences.Add(new WorksheetsVisible(changes));
            }
            else if (changes.Key == typeof(WorksheetProtected))
            {
                propertyDifferences.Add(new WorksheetsProtected(changes));
            }
            else if (changes.Key == typeof(WorksheetUnprotected))
            {
                propertyDifferences.Add(new WorksheetsUnprotected(changes));
            }
            else if (changes.Key == typeof(WorksheetRename))
            {
                // Renames are not merged: each rename becomes its own difference.
                propertyDifferences.AddRange(changes.Cast<WorksheetRename>().Select(change => new WorksheetRenamed(new[] { change })));
            }
            else if (changes.Key == typeof(WorksheetOrderChange))
            {
                propertyDifferences.Add(new WorksheetsOrderChanged(changes));
            }
            else if (changes.Key == typeof(DefinedNameInsert))
            {
                definedNameDifferences.Add(new DefinedNamesInserted(changes));
            }
            else if (changes.Key == typeof(DefinedNameEdit))
            {
                definedNameDifferences.Add(new DefinedNamesEdited(changes));
            }
            else if (changes.Key == typeof(DefinedNameRename))
            {
                definedNameDifferences.Add(new DefinedNamesRenamed(changes));
            }
            else if (changes.Key == typeof(DefinedNameDelete))
            {
                definedNameDifferences.Add(new DefinedNamesDeleted(changes));
            }
            else if (changes.Key == typeof(QueryInsert))
            {
                queryDifferences.AddRange(changes
                    .Cast<QueryInsert>()
                    .Select(change =>
                    {
                        // Unlike worksheets, a query always yields a QueryInserted, even when its
                        // name has no item changes and the difference holds only the insert.
                        var queryChanges = GetAllQueryChanges(change.Query);
                        return (QueryDifference)new QueryInserted(queryChanges
                            .Cast<QueryChange>()
                            .Prepend(change));
                    }));
            }
            else if (changes.Key == typeof(QueryDelete))
            {
                queryDifferences.AddRange(changes
                    .Cast<QueryDelete>()
                    .Select(change =>
                    {
                        var queryChanges = GetAllQueryChanges(change.Query);
                        return (QueryDifference)new QueryDeleted(queryChanges
                            .Cast<QueryChange>()
                            .Prepend(change));
                    }));
            }
            else if (changes.Key == typeof(QueryRename))
            {
                // Each query rename gets its own difference in the query category.
                queryDifferences.AddRange(changes
                    .Cast<QueryRename>()
                    .Select(change => new QueryRenamed(new[] { change })));
            }
            else if (changes.Key == typeof(VbaModuleInsert))
            {
                vbaDifferences.AddRange(changes
                    .Cast<VbaModuleInsert>()
                    .Select(change =>
                    {
                        // The module insert is placed first, followed by any code changes stored
                        // under its name.
                        var vbaChanges = GetAllVbaChanges(change.Module);
                        return (VbaDifference)new VbaModuleInserted(vbaChanges.Cast<VbaChange>().Prepend(change));
                    }));
            }
            else if (changes.Key == typeof(VbaModuleDelete))
            {
                vbaDifferences.AddRange(changes
                    .Cast<VbaModuleDelete>()
                    .Select(change =>
                    {
                        var vbaChanges = GetAllVbaChanges(change.Module);
                        return (VbaDifference)new VbaModuleDeleted(vbaChanges.Cast<VbaChange>().Prepend(change));
                    }));
            }
            else if (changes.Key == typeof(VbaModuleRename))
            {
                // Module renames are filed with the property differences, not with the VBA
                // differences.
                propertyDifferences.AddRange(changes
                    .Cast<VbaModuleRename>()
                    .Select(change => new VbaModuleRenamed(new[] { change })));
            }

            // Checked once per type group after that group is built, so a large group finishes
            // before cancellation takes effect.
            cancellationToken.ThrowIfCancellationRequested();
        }


        // Return a list of all generated differences.
        return new[] { workbookDifferences, propertyDifferences, queryDifferences, vbaDifferences, definedNameDifferences }
            .SelectMany(x => x)
            .ToList();
    }



    /// <summary>
    /// Returns the stored list itself when the name is present, so callers share that instance;
    /// otherwise it returns a new empty list. A null name makes TryGetValue throw
    /// ArgumentNullException.
    /// </summary>
    private List<CellChange> GetAllCellChanges(string worksheet)
    {
        List<CellChange>? cellChanges;
        if (!_cellChanges.TryGetValue(worksheet, out cellChanges))
        {
            return new();
        }

        return cellChanges;
    }

    /// <summary>
    /// Same lookup as GetAllCellChanges but over the query dictionary: the stored list when found,
    /// a new empty list when not.
    /// </summary>
    private List<QueryItemChange> GetAllQueryChanges(string query)
    {
        List<QueryItemChange>? queryChanges;
        if (!_queryChanges.TryGetValue(query, out queryChanges))
        {
            return new();
        }

        return queryChanges;
    }

    /// <summary>
    /// Same lookup over the VBA dictionary; a module with no recorded code changes gives an empty
    /// list, and its difference then holds only the insert or delete.
    /// </summary>
    private List<VbaCodeChange> GetAllVbaChanges(string module)
    {
        List<VbaCodeChange>? vbaChanges;
        if (!_vbaChanges.TryGetValue(module, out vbaChanges))
        {
            return new();
        }

        return vbaChanges;
    }
}
