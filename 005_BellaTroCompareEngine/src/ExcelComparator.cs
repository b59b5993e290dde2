/*
 * Compares two Aspose.Cells workbooks in three stages whose results are kept in instance fields.
 * Analysis pairs up worksheets, defined names, queries and VBA modules as matching, deleted or
 * inserted. Detection turns those pairings into fine-grained changes. Aggregation groups the
 * changes into differences. Compare runs the stages in a fixed order because each stage reads
 * fields set by the stage before it. It ends by numbering changes and differences and attaching a
 * link into each workbook to every item. Each call overwrites every field, so the returned result
 * is the only record of an earlier run.
 */
using System.Collections.Concurrent;

using Aspose.Cells;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

using BellaTro.Compare.Engine.Aggregation;
using BellaTro.Compare.Engine.Analysis;
using BellaTro.Compare.Engine.Detections;
using BellaTro.Compare.Engine.Extensions;
using BellaTro.Compare.Engine.Utility;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine
{
    public class ExcelComparator
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Structures produced by the analysis stage; later stages read them but do not reassign
        /// them.
        /// </summary>
        private WorkbookStructure _workbookStructure;
        private Dictionary<string, WorksheetStructure> _worksheetStructures;
        private DefinedNameStructure _definedNameStructure;
        /// <summary>
        /// Built from the workbook and worksheet structures, then replaced by a version that also
        /// knows the defined names; the defined-name analysis itself only sees the first version.
        /// </summary>
        private FormulaTransformer _formulaTransformer;
        private QueryStructure _queryStructure;
        private VbaModuleStructure _vbaModuleStructure;

        /// <summary>
        /// Changes from the detection stage; the dictionaries are keyed by worksheet, query or
        /// module name.
        /// </summary>
        private List<WorkbookChange> _workbookChanges;
        private List<WorksheetChange> _rowColumnChanges;
        private Dictionary<string, List<CellChange>> _cellChanges;
        private Dictionary<string, List<QueryItemChange>> _queryChanges;
        private Dictionary<string, List<VbaCodeChange>> _vbaChanges;

        /// <summary>
        /// Differences from the aggregation stage, keyed the same way as the matching change
        /// dictionaries.
        /// </summary>
        private List<ExcelDifference> _workbookDifferences;
        private Dictionary<string, List<ExcelDifference>> _worksheetDifferences;
        private Dictionary<string, List<ExcelDifference>> _queryDifferences;
        private Dictionary<string, List<ExcelDifference>> _vbaDifferences;

        /// <summary>
        /// A null logger is replaced with a no-op logger, so every later logging call can run
        /// without a null check.
        /// </summary>
        public ExcelComparator(ILogger? logger = null)
        {
            _logger = logger ?? NullLogger<ExcelComparator>.Instance;
        }

        /// <summary>
        /// Cancellation is checked once here and otherwise passed into each stage; the explicit
        /// checks in the detection loops stop work between items.
        /// </summary>
        public ComparisonResult Compare(Workbook inputFile1, Workbook inputFile2, ComparisonMode comparisonMode = default, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            _workbookStructure = AnalyzeWorkbookStructure(inputFile1, inputFile2, cancellationToken);
            // Needs _workbookStructure from the line above, because only matching worksheet pairs
            // are analyzed for rows and columns.
            _worksheetStructures = AnalyzeWorksheetStructure(comparisonMode, cancellationToken);
            _formulaTransformer = new FormulaTransformer(_workbookStructure, _worksheetStructures.Values);
            // Runs after the transformer exists, because the defined-name analysis is handed the
            // transformer.
            _definedNameStructure = AnalyzeDefinedNameStructure(inputFile1, inputFile2, cancellationToken);
            // Defined-name detection and cell detection read _formulaTransformer later, so they
            // use the version produced here, which includes the defined names.
            _formulaTransformer = _formulaTransformer.WithDefinedNameStructure(_definedNameStructure);
            _queryStructure = AnalyzeQueryStructure(inputFile1, inputFile2, cancellationToken);
            _vbaModuleStructure = AnalyzeVbaModuleStructure(inputFile1, inputFile2, cancellationToken);

            _workbookChanges = DetectChangesInWorkbook(cancellationToken);
            (_rowColumnChanges, _cellChanges) = DetectChangesInWorksheets(cancellationToken);
            _queryChanges = DetectChangesInQueries(cancellationToken);
            _vbaChanges = DetectChangesInVbaModules(cancellationToken);
            // Must run before FinalizeDifferences, which may clear the links set here on changes
            // whose difference has no link.
            FinalizeChanges();

            (_workbookDifferences, _worksheetDifferences, _queryDifferences, _vbaDifferences) = AggregateChanges(cancellationToken);
            FinalizeDifferences();

            _logger.LogDebug("Generating comparison result..");
            var comparisonResult = new ComparisonResult
            {
                ComparisonMode = comparisonMode,
                WorkbookStructure = _workbookStructure,
                WorksheetStructure = _worksheetStructures,
                QueryStructure = _queryStructure,
                VbaModuleStructure = _vbaModuleStructure,
                WorkbookChanges = _workbookChanges,
                WorksheetChanges = _rowColumnChanges,
                CellChanges = _cellChanges,
                QueryChanges = _queryChanges,
                VbaChanges = _vbaChanges,
                WorkbookDifferences = _workbookDifferences,
                WorksheetDifferences = _worksheetDifferences,
                QueryDifferences = _queryDifferences,
                VbaModuleDifferences = _vbaDifferences,
            };

            return comparisonResult;
        }

        private WorkbookStructure AnalyzeWorkbookStructure(Workbook file1, Workbook file2, CancellationToken cancellationToken)
        {
            _logger.LogDebug("Analyzing workbook structure..");
            var analysis = new WorksheetAnalysis(file1.Worksheets, file2.Worksheets);
            return analysis.GetStructure(cancellationToken);
        }

        /// <summary>
        /// Worksheet pairs are analyzed concurrently, so results go into a ConcurrentBag. The bag's
        /// order is not fixed, which does not matter here because the results are then keyed by the
        /// second sheet's name. ToDictionary throws if two structures share a SheetName2.
        /// </summary>
        private Dictionary<string, WorksheetStructure> AnalyzeWorksheetStructure(ComparisonMode comparisonMode, CancellationToken cancellationToken)
        {
            var worksheetStructures = new ConcurrentBag<WorksheetStructure>();
            _workbookStructure.MatchingWorksheets
                .AsParallel()
                .WithCancellation(cancellationToken)
                .ForAll(sheets =>
                {
                    _logger.LogDebug("Analyzing worksheet structure of '{Worksheet}'..", sheets.Worksheet2.Name);
                    var analysis = new RowColumnAnalysis(sheets.Worksheet1, sheets.Worksheet2);
                    worksheetStructures.Add(analysis.GetStructure(comparisonMode, cancellationToken));
                });

            return worksheetStructures.ToDictionary(x => x.SheetName2);
        }

        private DefinedNameStructure AnalyzeDefinedNameStructure(Workbook file1, Workbook file2, CancellationToken cancellationToken)
        {
            _logger.LogDebug("Analyzing defined name structure..");
            var analysis = new DefinedNameAnalysis(file1.Worksheets.Names, file2.Worksheets.Names, _workbookStructure, _formulaTransformer);
            return analysis.GetStructure(cancellationToken);
        }

        private QueryStructure AnalyzeQueryStructure(Workbook file1, Workbook file2, CancellationToken cancellationToken)
        {
            _logger.LogDebug("Analyzing query structure..");
            var analysis = new QueryAnalysis(file1, file2);
            return analysis.GetStructure(cancellationToken);
        }

        private VbaModuleStructure AnalyzeVbaModuleStructure(Workbook file1, Workbook file2, CancellationToken cancellationToken)
        {
            _logger.LogDebug("Analyzing VBA module structure..");
            var analysis = new VbaModuleAnalysis(file1, file2);
            return analysis.GetStructure(cancellationToken);
        }

        /// <summary>
        /// Worksheet, defined-name, query and VBA module level changes are concatenated in that
        /// order into one workbook-level list.
        /// </summary>
        private List<WorkbookChange> DetectChangesInWorkbook(CancellationToken cancellationToken)
        {
            _logger.LogDebug("Detecting workbook changes..");
            var worksheetDetector = new WorksheetChangeDetector(_workbookStructure);
            var worksheetChanges = worksheetDetector.DetectChanges(cancellationToken);

            _logger.LogDebug("Detecting defined name changes..");
            var definedNameDetector = new DefinedNameChangeDetector(_definedNameStructure, _formulaTransformer);
            var definedNameChanges = definedNameDetector.DetectChanges(cancellationToken);

            _logger.LogDebug("Detecting query changes..");
            var queryDetector = new QueryChangeDetector(_queryStructure);
            var queryChanges = queryDetector.DetectChanges(cancellationToken);

            _logger.LogDebug("Detecting VBA module changes...");
            var vbaModuleDetector = new VbaModuleChangeDetector(_vbaModuleStructure);
            var vbaModuleChanges = vbaModuleDetector.DetectChanges(cancellationToken);

            return worksheetChanges
                .Concat(definedNameChanges)
                .Concat(queryChanges)
                .Concat(vbaModuleChanges)
                .ToList();
        }

        /// <summary>
        /// Cell changes are keyed by the deleted sheet's own name, the inserted sheet's name, or,
        /// for matching pairs, the second sheet's name. Dictionary.Add throws if any two of these
        /// names coincide.
        /// </summary>
        private (List<WorksheetChange> rowColumnChanges, Dictionary<string, List<CellChange>> cellChanges) DetectChangesInWorksheets(CancellationToken cancellationToken)
        {
            var worksheetChanges = new List<WorksheetChange>();
            var worksheetCellChanges = new Dictionary<string, List<CellChange>>();

            foreach (var deletedWorksheet in _workbookStructure.DeletedWorksheets)
            {
                _logger.LogDebug("Detecting changes in deleted worksheet '{Worksheet}'..", deletedWorksheet.Name);
                // A deleted sheet has no counterpart, so every one of its cells is reported as a
                // deletion.
                var detector = new CellChangeDetector(deletedWorksheet, sheet2: null);
                worksheetCellChanges.Add(deletedWorksheet.Name, detector.DetectDeletions());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var insertedWorksheet in _workbookStructure.InsertedWorksheets)
            {
                _logger.LogDebug("Detecting changes in inserted worksheet '{Worksheet}'..", insertedWorksheet.Name);
                var detector = new CellChangeDetector(sheet1: null, insertedWorksheet);
                worksheetCellChanges.Add(insertedWorksheet.Name, detector.DetectInsertions());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var (worksheet1, worksheet2) in _workbookStructure.MatchingWorksheets)
            {
                _logger.LogDebug("Detecting changes in worksheet '{Worksheet}'..", worksheet2.Name);
                // The structure lookup assumes each matching pair was keyed by worksheet2.Name
                // when the structures were built.
                var cellDetector = new CellChangeDetector(worksheet1, worksheet2, _worksheetStructures[worksheet2.Name], _formulaTransformer);
                worksheetCellChanges.Add(worksheet2.Name, cellDetector.DetectChanges(cancellationToken));

                // Receives the cell changes just detected for this sheet, so cell detection must
                // come before row and column detection.
                var rowColumnDetector = new RowColumnChangeDetector(worksheet1, worksheet2, _worksheetStructures[worksheet2.Name], worksheetCellChanges[worksheet2.Name]);
                worksheetChanges.AddRange(rowColumnDetector.DetectChanges(cancellationToken));

                cancellationToken.ThrowIfCancellationRequested();
            }

            return (worksheetChanges, worksheetCellChanges);
        }

        /// <summary>
        /// Follows the same pattern as the worksheet loops. Deleted queries are compared against
        /// null, inserted ones from null, and matching ones pairwise, each keyed by its name. A
        /// duplicate name across the three sets makes Add throw.
        /// </summary>
        private Dictionary<string, List<QueryItemChange>> DetectChangesInQueries(CancellationToken cancellationToken)
        {
            var queryChanges = new Dictionary<string, List<QueryItemChange>>();

            foreach (var deletedQuery in _queryStructure.DeletedQueries)
            {
                _logger.LogDebug("Detecting changes in deleted query '{Query}'..", deletedQuery.Name);
                queryChanges.Add(deletedQuery.Name, new QueryItemChangeDetector(query1: deletedQuery, query2: null).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var insertedQuery in _queryStructure.InsertedQueries)
            {
                _logger.LogDebug("Detecting changes in inserted query '{Query}'..", insertedQuery.Name);
                queryChanges.Add(insertedQuery.Name, new QueryItemChangeDetector(query1: null, query2: insertedQuery).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var (query1, query2) in _queryStructure.MatchingQueries)
            {
                _logger.LogDebug("Detecting changes in query '{Query}'..", query2.Name);
                queryChanges.Add(query2.Name, new QueryItemChangeDetector(query1, query2).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            return queryChanges;
        }

        private Dictionary<string, List<VbaCodeChange>> DetectChangesInVbaModules(CancellationToken cancellationToken)
        {
            var vbaChanges = new Dictionary<string, List<VbaCodeChange>>();

            foreach (var deletedVbaModule in _vbaModuleStructure.DeletedVbaModules)
            {
                _logger.LogDebug("Detecting changes in deleted VBA module '{VbaModule}'..", deletedVbaModule.Name);
                // A deleted module is compared against a module with empty code, so its removed
                // code shows up as changes from the ordinary code comparison.
                var dummyModule = new VbaModule { Code = string.Empty };
                vbaChanges.Add(deletedVbaModule.Name, new VbaCodeChangeDetector(deletedVbaModule, dummyModule).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var insertedVbaModule in _vbaModuleStructure.InsertedVbaModules)
            {
                _logger.LogDebug("Detecting changes in inserted VBA module '{VbaModule}'..", insertedVbaModule.Name);
                // For an inserted module the empty module goes first, so all of its code is
                // reported as added.
                var dummyModule = new VbaModule { Code = string.Empty };
                vbaChanges.Add(insertedVbaModule.Name, new VbaCodeChangeDetector(dummyModule, insertedVbaModule).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            foreach (var (vbaModule1, vbaModule2) in _vbaModuleStructure.MatchingVbaModules)
            {
                _logger.LogDebug("Detecting changes in VBA module '{VbaModule}'..", vbaModule2.Name);
                vbaChanges.Add(vbaModule2.Name, new VbaCodeChangeDetector(vbaModule1, vbaModule2).DetectChanges());
                cancellationToken.ThrowIfCancellationRequested();
            }

            return vbaChanges;
        }

        /// <summary>
        /// Every change gets a sequential id starting at 0, in this order: workbook, row/column,
        /// cell, query, VBA. For example, 3 workbook changes and 2 row/column changes give the
        /// row/column changes ids 3 and 4. The concatenation is lazy and is enumerated once by the
        /// loop below.
        /// </summary>
        private void FinalizeChanges()
        {
            _logger.LogDebug("Collecting all changes..");
            IEnumerable<ExcelChange> allChanges = _workbookChanges
                .Cast<ExcelChange>()
                .Concat(_rowColumnChanges)
                .Concat(_cellChanges.GetAll())
                .Concat(_queryChanges.GetAll())
                .Concat(_vbaChanges.GetAll());

            int currentId = 0;
            var linkGenerator = new ExcelLinkGenerator(_workbookStructure, _queryStructure, _vbaModuleStructure);
            foreach (var change in allChanges)
            {
                change.Id = currentId;
                currentId++;
                // The second argument selects which workbook the link points into, 1 or 2.
                change.LinkToExcel1 = linkGenerator.CreateExcelChangeLink(change, 1);
                change.LinkToExcel2 = linkGenerator.CreateExcelChangeLink(change, 2);
            }
        }
        /// <summary>
        /// Each aggregator reads only the change collections it is given. The workbook aggregator
        /// also receives the cell, query and VBA changes alongside the workbook-level list.
        /// </summary>
        private (List<ExcelDifference> workbookDifferences, Dictionary<string, List<ExcelDifference>> worksheetDifferences, Dictionary<string, List<ExcelDifference>> queryDifferences, Dictionary<string, List<ExcelDifference>> vbaDifferences) AggregateChanges(CancellationToken cancellationToken)
        {
            _logger.LogDebug("Aggregating changes into differences..");

            var workbookAggregator = new WorkbookChangesAggregator(_workbookChanges, _cellChanges, _queryChanges, _vbaChanges);
            var workbookDifferences = workbookAggregator.GenerateDifferences(cancellationToken);

            var worksheetAggregator = new WorksheetChangesAggregator(_rowColumnChanges, _cellChanges, _workbookStructure);
            var worksheetDifferences = worksheetAggregator.GenerateDifferences(cancellationToken);

            var queryAggregator = new QueryChangesAggregator(_queryChanges, _queryStructure);
            var queryDifferences = queryAggregator.GenerateDifferences(cancellationToken);

            var vbaAggregator = new VbaChangesAggregator(_vbaChanges, _vbaModuleStructure);
            var vbaDifferences = vbaAggregator.GenerateDifferences(cancellationToken);

            return (workbookDifferences, worksheetDifferences, queryDifferences, vbaDifferences);
        }

        /// <summary>
        /// Differences are numbered from 0 independently of the change ids, in this order:
        /// workbook, worksheet, query, VBA. Within each dictionary they follow its enumeration
        /// order.
        /// </summary>
        private void FinalizeDifferences()
        {
            _logger.LogDebug("Collecting all differences..");
            IEnumerable<ExcelDifference> allDifferences = _workbookDifferences
                .Concat(_worksheetDifferences.SelectMany(x => x.Value))
                .Concat(_queryDifferences.SelectMany(x => x.Value))
                .Concat(_vbaDifferences.SelectMany(x => x.Value));

            int currentId = 0;
            var linkGenerator = new ExcelLinkGenerator(_workbookStructure, _queryStructure, _vbaModuleStructure);
            foreach (var difference in allDifferences)
            {
                difference.Id = currentId;
                currentId++;
                difference.LinkToExcel1 = linkGenerator.CreateExcelDifferenceLink(difference, 1);
                difference.LinkToExcel2 = linkGenerator.CreateExcelDifferenceLink(difference, 2);

                // When a difference has no link into a workbook, the links that FinalizeChanges
                // gave its changes for that side are cleared, so the changes carry no link the
                // difference lacks.
                if (difference.LinkToExcel1 == null)
                {
                    difference.Changes.ForEach(change => change.LinkToExcel1 = null);
                }
                if (difference.LinkToExcel2 == null)
                {
                    difference.Changes.ForEach(change => change.LinkToExcel2 = null);
                }
            }
        }
    }
}
