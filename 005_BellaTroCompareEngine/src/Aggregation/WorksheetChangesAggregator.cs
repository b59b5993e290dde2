using System.Collections.Concurrent;
using BellaTro.Compare.Engine.Algorithms;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Worksheet;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Model.Differences.Worksheet;

namespace BellaTro.Compare.Engine.Aggregation;

/// <summary>
/// This class aggregates changes in worksheets and cells into groups of related changes
/// and promotes all worksheet or cell changes to the highest possible level of aggregation,
/// based on a set of rules &amp; patterns.
/// </summary>
public class WorksheetChangesAggregator
{
    private readonly List<WorksheetChange> _worksheetChanges;
    private readonly Dictionary<string, List<CellChange>> _cellChanges;
    private readonly WorkbookStructure _workbookStructure;

    public WorksheetChangesAggregator(List<WorksheetChange> worksheetChanges, Dictionary<string, List<CellChange>> cellChanges, WorkbookStructure workbookStructure)
    {
        _worksheetChanges = worksheetChanges;
        _cellChanges = cellChanges;
        _workbookStructure = workbookStructure;
    }

    /// <summary>
    /// This method generates a dictionary of differences for each worksheet in the workbook.
    /// Each difference is a group of related changes that have been aggregated into a single higher-level change.
    /// </summary>
    /// <param name="cancellationToken"></param>
    public Dictionary<string, List<ExcelDifference>> GenerateDifferences(CancellationToken cancellationToken)
    {
        var output = new Dictionary<string, List<ExcelDifference>>();
        foreach (var (_, newWorksheet) in _workbookStructure.MatchingWorksheets)
        {
            var worksheetName = newWorksheet.Name;
            var worksheetResults = AggregateWorksheetChanges(worksheetName, cancellationToken);
            // Worksheet-level changes are aggregated before cell changes for the same sheet. Any
            // aggregated flags set during that first pass already exist when the cell clustering
            // below reads the same CellChange objects.
            worksheetResults.AddRange(AggregateCellChanges(worksheetName, cancellationToken));
            // Add throws if two matching worksheets share a name, so names in MatchingWorksheets
            // must be unique.
            output.Add(worksheetName, worksheetResults);
        }
        return output;
    }

    /// <summary>
    /// This method aggregates worksheet changes into a single list of higher-level differences.
    /// </summary>
    /// <param name="worksheetName"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private List<ExcelDifference> AggregateWorksheetChanges(string worksheetName, CancellationToken cancellationToken)
    {
        var differences = new List<ExcelDifference>();
        // Grouping is by exact runtime type. A subclass of a handled change type, or any other
        // type, falls through the switch below and produces no difference.
        var groupedWorksheetChanges = _worksheetChanges.Where(x => x.Worksheet.Equals(worksheetName)).GroupBy(x => x.GetType());
        foreach (var group in groupedWorksheetChanges)
        {
            switch (group.Key)
            {
                case { } key when key == typeof(RowHidden):
                    {
                        differences.AddRange(group.Cast<RowHidden>().GetConsecutiveGroups(x => x.Row).Select(group => new RowsHidden(group.Start, group.End, group.Items)));
                        break;
                    }
                case { } key when key == typeof(RowVisible):
                    {
                        differences.AddRange(group.Cast<RowVisible>().GetConsecutiveGroups(x => x.Row).Select(group => new RowsVisible(group.Start, group.End, group.Items)));
                        break;
                    }
                case { } key when key == typeof(ColumnHidden):
                    {
                        differences.AddRange(group.Cast<ColumnHidden>().GetConsecutiveGroups(x => x.Column).Select(group => new ColumnsHidden(group.Start, group.End, group.Items)));
                        break;
                    }
                case { } key when key == typeof(ColumnVisible):
                    {
                        differences.AddRange(group.Cast<ColumnVisible>().GetConsecutiveGroups(x => x.Column).Select(group => new ColumnsVisible(group.Start, group.End, group.Items)));
                        break;
                    }
                case { } key when key == typeof(RowInsert):
                    {
                        differences.AddRange(group.Cast<RowInsert>().GetConsecutiveGroups(x => x.Row).Select(RowDifference (group) =>
                        {
                            // We're going to check if there's any changes in these rows that can be aggregated into a higher level of change.
                            var cellChanges = _cellChanges[worksheetName].GetChangesInRows(group.Start, group.End, ChangeAction.Insert);

                            // If there's no changes, we can just return the aggregated row changes.
                            if (!cellChanges.Any())
                            {
                                return new EmptyRowsInserted(group.Start, group.End, group.Items);
                            }

                            // Mark changes as being aggregated and order them.
                            cellChanges = MarkCellChangesAggregated(cellChanges).OrderBy(x => x.Row).ThenBy(x => x.Column);

                            // The row changes come first and the cell changes after them. The cell
                            // changes are marked only as this concatenation is enumerated.
                            return new RowsInserted(group.Start, group.End, group.Items.Cast<ExcelChange>().Concat(cellChanges));
                        }));
                        break;
                    }
                case { } key when key == typeof(RowDelete):
                    {
                        differences.AddRange(group.Cast<RowDelete>().GetConsecutiveGroups(x => x.Row).Select(RowDifference (group) =>
                        {
                            // We're going to check if there's any changes in these rows that can be aggregated into a higher level of change.
                            var cellChanges = _cellChanges[worksheetName].GetChangesInRows(group.Start, group.End, ChangeAction.Delete);

                            // If there's no changes, we can just return the aggregated row changes.
                            if (!cellChanges.Any())
                            {
                                return new EmptyRowsDeleted(group.Start, group.End, group.Items);
                            }

                            // Mark changes as being aggregated and order them.
                            cellChanges = MarkCellChangesAggregated(cellChanges).OrderBy(x => x.Row).ThenBy(x => x.Column);

                            return new RowsDeleted(group.Start, group.End, group.Items.Cast<ExcelChange>().Concat(cellChanges));
                        }));
                        break;
                    }
                case { } key when key == typeof(ColumnInsert):
                    {
                        // The column cases mirror the row cases, using GetChangesInColumns and
                        // column-major ordering.
                        differences.AddRange(group.Cast<ColumnInsert>().GetConsecutiveGroups(x => x.Column).Select(ColumnDifference (group) =>
                        {
                            // We're going to check if there's any changes in these columns that can be aggregated into a higher level of change.
                            var cellChanges = _cellChanges[worksheetName].GetChangesInColumns(group.Start, group.End, ChangeAction.Insert);

                            // If there's no changes, we can just return the aggregated column changes.
                            if (!cellChanges.Any())
                            {
                                return new EmptyColumnsInserted(group.Start, group.End, group.Items);
                            }

                            // Mark changes as being aggregated and order them.
                            cellChanges = MarkCellChangesAggregated(cellChanges).OrderBy(x => x.Column).ThenBy(x => x.Row);

                            return new ColumnsInserted(group.Start, group.End, group.Items.Cast<ExcelChange>().Concat(cellChanges));
                        }));
                        break;
                    }
                case { } key when key == typeof(ColumnDelete):
                    {
                        differences.AddRange(group.Cast<ColumnDelete>().GetConsecutiveGroups(x => x.Column).Select(ColumnDifference (group) =>
                        {
                            // We're going to check if there's any changes in these columns that can be aggregated into a higher level of change.
                            var cellChanges = _cellChanges[worksheetName].GetChangesInColumns(group.Start, group.End, ChangeAction.Delete);

                            // If there's no changes, we can just return the aggregated column changes.
                            if (!cellChanges.Any())
                            {
                                return new EmptyColumnsDeleted(group.Start, group.End, group.Items);
                            }

                            // Mark changes as being aggregated and order them.
                            cellChanges = MarkCellChangesAggregated(cellChanges).OrderBy(x => x.Column).ThenBy(x => x.Row);

                            return new ColumnsDeleted(group.Start, group.End, group.Items.Cast<ExcelChange>().Concat(cellChanges));
                        }));
                        break;
                    }
            }
            // Cancellation is checked once per change type. A single large group runs to
            // completion before the token is seen.
            cancellationToken.ThrowIfCancellationRequested();
        }
        return differences;
    }
    
    /// <summary>
    /// This method adds a value to all cell changes that indicate that they have been aggregated.
    /// </summary>
    /// <param name="cellChanges"></param>
    private IEnumerable<CellChange> MarkCellChangesAggregated(IEnumerable<CellChange> cellChanges)
    {
        // The flag is set lazily, only when the returned sequence is enumerated, and again on
        // every later enumeration. Nothing is marked until the caller consumes the result.
        return cellChanges.Select((CellChange change) => {
            change.IsAggregated = true;
            return change;
        });
    }

    /// <summary>
    /// This method aggregates cell changes into rows inserted, deleted, and cell level changes.
    /// </summary>
    /// <param name="worksheetName"></param>
    /// <param name="cancellationToken"></param>
    private List<ExcelDifference> AggregateCellChanges(string worksheetName, CancellationToken cancellationToken)
    {
        // First, we will try to group the cell changes on the worksheet.
        var cellClusters = CellChangeClustering.GroupChanges(_cellChanges[worksheetName]).ToList();
        
        cancellationToken.ThrowIfCancellationRequested();
        
        // Then determine what those changes mean in the context of the worksheet.
        var cellDifferences = new List<ExcelDifference>();
        foreach (var group in cellClusters)
        {
            // Respond to single cells
            if (group.Changes.Count == 1)
            {
                switch (group.Action)
                {
                    case ChangeAction.Insert:
                    {
                        cellDifferences.Add(new SingleCellInserted(group.StartRow, group.StartColumn, group.Changes));
                        break;
                    }
                    case ChangeAction.Edit:
                    {
                        cellDifferences.Add(new SingleCellEdited(group.StartRow, group.StartColumn, group.Changes));
                        break;
                    }
                    case ChangeAction.Delete:
                    {
                        cellDifferences.Add(new SingleCellDeleted(group.StartRow, group.StartColumn, group.Changes));
                        break;
                    }
                    // Only Insert, Edit and Delete are expected from a cluster. Any other action
                    // aborts the whole comparison rather than being skipped.
                    default: throw new ArgumentOutOfRangeException();
                }
                cancellationToken.ThrowIfCancellationRequested();
                continue;
            }

            switch (group.Action)
            {
                case ChangeAction.Insert:
                {
                    // Range cells are ordered row-major, so the listed changes read left to right
                    // and top to bottom, whatever order the clustering produced them in.
                    cellDifferences.Add(new CellRangeInserted(group.StartRow, group.StartColumn, group.EndRow, group.EndColumn, group.Changes.OrderBy(x => x.Row).ThenBy(x => x.Column)));
                    break;
                }
                case ChangeAction.Edit:
                {
                    cellDifferences.Add(new CellRangeEdited(group.StartRow, group.StartColumn, group.EndRow, group.EndColumn, group.Changes.OrderBy(x => x.Row).ThenBy(x => x.Column)));
                    break;
                }
                case ChangeAction.Delete:
                {
                    cellDifferences.Add(new CellRangeDeleted(group.StartRow, group.StartColumn, group.EndRow, group.EndColumn, group.Changes.OrderBy(x => x.Row).ThenBy(x => x.Column)));
                    break;
                }
                // As with single cells, an unexpected action throws instead of silently dropping
                // the cluster.
                default: throw new ArgumentOutOfRangeException();
            }
            // Cancellation is checked after each cluster, so a long sheet can be stopped between
            // clusters but not during the initial clustering call.
            cancellationToken.ThrowIfCancellationRequested();
        }
        return cellDifferences;
    }
}
