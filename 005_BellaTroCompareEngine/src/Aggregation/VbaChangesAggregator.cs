/*
 * Splits each matched VBA module's code-line changes into runs of consecutive diff indices. Each
 * run becomes one inserted, deleted or edited difference that spans its line numbers. Results are
 * keyed by the module's name on the second side, and cancellation is checked after each module.
 */
using System.Collections.Generic;
using BellaTro.Compare.Model;
using System.Linq;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Vba;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Model.Differences.Vba;
using System.Threading;

namespace BellaTro.Compare.Engine.Aggregation
{
    public class VbaChangesAggregator
    {
        private readonly Dictionary<string, List<VbaCodeChange>> _vbaChanges;
        private readonly VbaModuleStructure _vbaModuleStructure;

        public VbaChangesAggregator(
            Dictionary<string, List<VbaCodeChange>> vbaChanges,
            VbaModuleStructure vbaModuleStructure)
        {
            _vbaChanges = vbaChanges;
            _vbaModuleStructure = vbaModuleStructure;
        }

        public Dictionary<string, List<ExcelDifference>> GenerateDifferences(CancellationToken cancellationToken)
        {
            var result = new Dictionary<string, List<ExcelDifference>>();

            foreach (var (vbaModule1, vbaModule2) in _vbaModuleStructure.MatchingVbaModules)
            {
                var name = vbaModule2.Name;
                // A module name absent from the change map throws KeyNotFoundException; a module
                // with no changes yields an empty list.
                var vbaCodeChanges = _vbaChanges[name];
                var differences = AggregateVbaCodeChanges(vbaCodeChanges);
                result.Add(name, differences);
                cancellationToken.ThrowIfCancellationRequested();
            }

            return result;
        }

        /// <summary>
        /// Expects changes ordered by ascending DiffIndex: for DiffIndex 3, 4, 5, 9, 10 the runs
        /// are [3, 4, 5] and [9, 10].
        /// </summary>
        private List<ExcelDifference> AggregateVbaCodeChanges(List<VbaCodeChange> vbaCodeChanges)
        {
            var differences = new List<ExcelDifference>();
            var subset = new List<VbaCodeChange>();
            int last = 0;
            foreach (var vbaChange in vbaCodeChanges)
            {
                // last is 0 before the first change, so no empty run is emitted; after that, a
                // step other than +1 closes the current run.
                if (last != 0 && vbaChange.DiffIndex - last != 1)
                {
                    differences.Add(CreateDifference(subset));
                    subset.Clear();
                }

                subset.Add(vbaChange);
                last = vbaChange.DiffIndex;
            }

            if (subset.Count != 0)
            {
                differences.Add(CreateDifference(subset));
            }

            return differences;
        }

        private ExcelDifference CreateDifference(List<VbaCodeChange> subset)
        {
            // The line range prefers the second side's line number, falls back to the first
            // side's, and uses 0 when both are null.
            var lineNumberStart = subset.First().LineNumber2 ?? subset.First().LineNumber1.GetValueOrDefault();
            var lineNumberEnd = subset.Last().LineNumber2 ?? subset.Last().LineNumber1.GetValueOrDefault();
            var firstType = subset.First().GetType();
            // Types are compared exactly, so a subclass of VbaCodeLineInsert or VbaCodeLineDelete
            // counts as a different kind; a run mixing kinds becomes VbaCodeLinesEdited.
            var sameTypes = subset.All(x => x.GetType() == firstType);

            if (firstType == typeof(VbaCodeLineInsert) && sameTypes)
            {
                return new VbaCodeLinesInserted(lineNumberStart, lineNumberEnd, subset);
            }

            if (firstType == typeof(VbaCodeLineDelete) && sameTypes)
            {
                return new VbaCodeLinesDeleted(lineNumberStart, lineNumberEnd, subset);
            }

            return new VbaCodeLinesEdited(lineNumberStart, lineNumberEnd, subset);
        }
    }
}
