/*
 * Sorts the VBA modules of two workbooks into matched pairs, inserted modules and deleted modules.
 * Modules first match exactly by name and type. Any remaining deleted module then tries a fuzzy
 * match against the remaining inserted modules of the same type that have close line counts and
 * similar code.
 */
using System.Threading;
using Aspose.Cells;
using BellaTro.Compare.Engine.Utility;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Analysis;

public class VbaModuleAnalysis
{
    /// <summary>
    /// This is the line-count difference at which two modules stop being fuzzy candidates; being a
    /// public static field, it applies to every instance.
    /// </summary>
    public static int MaxDifferenceLineCount = 5;

    private readonly List<VbaModule> _modules1;
    private readonly List<VbaModule> _modules2;

    public VbaModuleAnalysis(Workbook first, Workbook second)
    {
        _modules1 = first.VbaProject.Modules.Select(x => x.GetVbaModule(first)).ToList();
        _modules2 = second.VbaProject.Modules.Select(x => x.GetVbaModule(second)).ToList();
    }

    public VbaModuleStructure GetStructure(CancellationToken cancellationToken)
    {
        // Because LineCount == 0 sits inside Any, an empty module is excluded whenever the other
        // workbook has any module at all, so empty modules are normally neither deleted nor
        // inserted.
        var allDeletedModules = _modules1
            .Where(m1 => !_modules2.Any(m2 => (m2.Name == m1.Name && m2.Type == m1.Type) || m1.LineCount == 0))
            .OrderBy(x => (x.Type, x.Name))
            .ToList();
        var allInsertedModules = _modules2
            .Where(m2 => !_modules1.Any(m1 => (m1.Name == m2.Name && m1.Type == m2.Type) || m2.LineCount == 0))
            .OrderBy(x => (x.Type, x.Name))
            .ToList();
        cancellationToken.ThrowIfCancellationRequested();

        // Align modules with identical name and type that are not both empty
        var matchingModules = _modules1
            .SelectMany(_ => _modules2, (m1, m2) => (m1, m2))
            .Where(m => m is { m1.Name: var name1, m2.Name: var name2, m1.Type: var type1, m2.Type: var type2 }
             && name1 == name2 && type1 == type2 && (m.m1.LineCount != 0 || m.m2.LineCount != 0))
            .ToList();
        cancellationToken.ThrowIfCancellationRequested();

        // Align modules of the same type with similar code and a similar number of lines
        foreach (var m1 in allDeletedModules)
        {
            // Keeps the highest ratio above 80, and the strict comparison lets the first module
            // reaching a given ratio win ties. For example, line counts 10 and 14 are compared,
            // while 10 and 15 are not.
            var bestRatio = 0;
            VbaModule? bestMatchingModule = null;
            foreach (var m2 in allInsertedModules)
            {
                if (m1.Name == m2.Name || m1.Type != m2.Type ||
                    Math.Abs(m1.LineCount - m2.LineCount) >= MaxDifferenceLineCount)
                    continue;

                var ratio = global::FuzzySharp.Fuzz.Ratio(m1.Code, m2.Code);
                if (ratio <= 80 || ratio <= bestRatio)
                    continue;

                bestRatio = ratio;
                bestMatchingModule = m2;
            }

            if (bestMatchingModule == null)
                continue;

            matchingModules.Add((m1, bestMatchingModule));
            // Removing the chosen module keeps it from pairing with a later deleted module.
            allInsertedModules.Remove(bestMatchingModule);
        }

        // Exact matches are not in the deleted list, so only the fuzzy-matched modules are removed
        // here.
        foreach (var match in matchingModules)
        {
            allDeletedModules.Remove(match.m1);
        }

        cancellationToken.ThrowIfCancellationRequested();

        return new VbaModuleStructure
        {
            InsertedVbaModules = allInsertedModules,
            DeletedVbaModules = allDeletedModules,
            MatchingVbaModules = matchingModules
        };
    }
}
