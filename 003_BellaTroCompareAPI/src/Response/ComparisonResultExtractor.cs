/*
 * Sorts a comparison result's flat lists of differences and changes into per-category lists once,
 * in the constructor, and then builds two kinds of summary from them. GetCollections returns the
 * ids in each category, together with the result's own workbook, worksheet, VBA module and query
 * groupings. The two statistics methods return insert, edit and delete counts per category. The
 * category lists capture the result as it was when the extractor was built. GetCollections reads
 * the workbook, worksheet, VBA module and query groupings from the result each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.API.Response
{
    public class ComparisonResultExtractor
    {
        private readonly ComparisonResult _result;
        private readonly IList<ExcelDifference> _dataDifferences;
        private readonly IList<ExcelDifference> _formulaDifferences;
        private readonly IList<ExcelDifference> _structureDifferences;
        private readonly IList<ExcelDifference> _vbaDifferences;
        private readonly IList<ExcelDifference> _queryDifferences;
        private readonly IList<ExcelChange> _dataChanges;
        private readonly IList<ExcelChange> _formulaChanges;
        private readonly IList<ExcelChange> _structureChanges;
        private readonly IList<ExcelChange> _vbaChanges;
        private readonly IList<ExcelChange> _queryChanges;

        public ComparisonResultExtractor(ComparisonResult result)
        {
            _result = result;
            // Each filter runs on its own, so an item flagged for two categories lands in both
            // lists. An item flagged for none lands in no list and is never counted or listed.
            _dataDifferences = _result.AllDifferences.Where(x => x.IsDataDifference).ToList();
            _formulaDifferences = _result.AllDifferences.Where(x => x.IsFormulaDifference).ToList();
            _structureDifferences = _result.AllDifferences.Where(x => x.IsStructureDifference).ToList();
            _vbaDifferences = _result.AllDifferences.Where(x => x.IsVbaDifference).ToList();
            _queryDifferences = _result.AllDifferences.Where(x => x.IsQueryDifference).ToList();
            // Changes are split with the same per-flag filtering as differences, but they come
            // from AllChanges.
            _dataChanges = _result.AllChanges.Where(x => x.IsDataChange).ToList();
            _formulaChanges = _result.AllChanges.Where(x => x.IsFormulaChange).ToList();
            _structureChanges = _result.AllChanges.Where(x => x.IsStructureChange).ToList();
            _vbaChanges = _result.AllChanges.Where(x => x.IsVbaChange).ToList();
            _queryChanges = _result.AllChanges.Where(x => x.IsQueryChange).ToList();
        }

        /// <summary>
        /// Builds new id lists on every call, so callers can change the returned collections
        /// without touching the extractor. Each dictionary keeps its source keys, and every
        /// grouping's ids stay in source order.
        /// </summary>
        public DifferenceCollections GetCollections()
        {
            var availableCollections = new DifferenceCollections()
            {
                DataDifferences = _dataDifferences.Select(x => x.Id).ToList(),
                FormulaDifferences = _formulaDifferences.Select(x => x.Id).ToList(),
                StructureDifferences = _structureDifferences.Select(x => x.Id).ToList(),
                VbaDifferences = _vbaDifferences.Select(x => x.Id).ToList(),
                QueryItemDifferences = _queryDifferences.Select(x => x.Id).ToList(),
                WorkbookDifferences = _result.WorkbookDifferences.Select(x => x.Id).ToList(),
                WorksheetDifferences = _result.WorksheetDifferences.ToDictionary(item => item.Key, item => item.Value.Select(x => x.Id).ToList()),
                VbaModuleDifferences = _result.VbaModuleDifferences.ToDictionary(item => item.Key, item => item.Value.Select(x => x.Id).ToList()),
                QueryDifferences = _result.QueryDifferences.ToDictionary(item => item.Key, item => item.Value.Select(x => x.Id).ToList())
            };

            return availableCollections;
        }

        /// <summary>
        /// Counts actions in the cached difference lists, one StatisticsCount per category.
        /// </summary>
        public Statistics GetDifferenceStatistics()
        {
            return new Statistics()
            {
                Data = CountInsertsEditsDeletes(_dataDifferences),
                Formula = CountInsertsEditsDeletes(_formulaDifferences),
                Structure = CountInsertsEditsDeletes(_structureDifferences),
                Vba = CountInsertsEditsDeletes(_vbaDifferences),
                Query = CountInsertsEditsDeletes(_queryDifferences)
            };
        }

        /// <summary>
        /// Uses the same counter as GetDifferenceStatistics, but over the cached change lists.
        /// </summary>
        public Statistics GetChangeStatistics()
        {
            return new Statistics()
            {
                Data = CountInsertsEditsDeletes(_dataChanges),
                Formula = CountInsertsEditsDeletes(_formulaChanges),
                Structure = CountInsertsEditsDeletes(_structureChanges),
                Vba = CountInsertsEditsDeletes(_vbaChanges),
                Query = CountInsertsEditsDeletes(_queryChanges)
            };
        }

        /// <summary>
        /// Takes IEnumerable&lt;ICountable&gt;, so both difference and change lists can be passed
        /// in through interface covariance. For example, items with the actions Insert, Edit and
        /// Edit give Insertions 1, Edits 2 and Deletions 0. An empty sequence gives all zeros.
        /// </summary>
        public StatisticsCount CountInsertsEditsDeletes(IEnumerable<ICountable> items)
        {
            var result = new StatisticsCount();
            foreach (var item in items)
            {
                switch (item.Action)
                {
                    case ChangeAction.Insert:
                        result.Insertions++;
                        break;
                    case ChangeAction.Edit:
                        result.Edits++;
                        break;
                    case ChangeAction.Delete:
                        result.Deletions++;
                        break;
                    default:
                        // Any action other than the three handled ones aborts the whole count and
                        // throws, so the calling statistics method returns nothing rather than
                        // partial totals.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }
    }
}
