/*
 * Builds per-module summaries of the VBA modules on the old and new side of a workbook comparison.
 * GetDetails puts deleted modules and the old half of each matched pair on the old side, and
 * inserted modules and the new half of each pair on the new side. It keys each side by module
 * name, sets each module's status from the workbook's VBA changes, and then fills in per-action
 * difference counts. The two lists are built in (Type, Name) order. GetVbaModuleStructure reduces
 * the same comparison to module names only.
 */
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.DTO;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTro.Compare.API.Response
{
    public class VbaModuleDetailsExtractor
    {
        private readonly ComparisonResult _result;

        public VbaModuleDetailsExtractor(ComparisonResult result)
        {
            _result = result;
        }

        public (List<VbaModuleDetails> oldDetails, List<VbaModuleDetails> newDetails) GetDetails()
        {
            // ToDictionary throws ArgumentException if two modules on one side share a name, so
            // names must be unique per side.
            var oldDetails = _result.VbaModuleStructure.DeletedVbaModules
                .Concat(_result.VbaModuleStructure.MatchingVbaModules.Select(m => m.Item1))
                .Select(GetVbaModuleDetails)
                .OrderBy(x => (x.Type, x.Name))
                .ToDictionary(x => x.Name);

            var newDetails = _result.VbaModuleStructure.InsertedVbaModules
                .Concat(_result.VbaModuleStructure.MatchingVbaModules.Select(m => m.Item2))
                .Select(GetVbaModuleDetails)
                .OrderBy(x => (x.Type, x.Name))
                .ToDictionary(x => x.Name);

            // Both steps write into the same VbaModuleDetails objects that the dictionaries hold,
            // so the returned lists carry both status and counts.
            SetVbaModuleStatus(oldDetails, newDetails);
            SetVbaModuleContentStatus(oldDetails, newDetails);
            return (oldDetails.Values.ToList(), newDetails.Values.ToList());
        }

        private VbaModuleDetails GetVbaModuleDetails(VbaModule module)
        {
            return new VbaModuleDetails
            {
                Name = module.Name,
                Slug = GetSlug(module),
                Type = module.Type
            };
        }

        private string GetSlug(VbaModule module)
        {
            return module.Name + ".vbs";
        }

        /// <summary>
        /// Changes are grouped by module name. An Insert anywhere in a group wins over a Delete,
        /// and a Delete wins over any other action. Modules with no VBA change keep their default
        /// status. A name missing from the dictionary it is looked up in throws
        /// KeyNotFoundException.
        /// </summary>
        private void SetVbaModuleStatus(Dictionary<string, VbaModuleDetails> oldDetails, Dictionary<string, VbaModuleDetails> newDetails)
        {
            IEnumerable<IGrouping<string, VbaChange>> grouping = _result.WorkbookChanges
                .Where(x => x.Category == ChangeCategory.VbaChange).Cast<VbaChange>().GroupBy(x => x.Module);
            foreach (var group in grouping)
            {
                string moduleName = group.Key;
                if (group.Any(x => x.Action == ChangeAction.Insert))
                {
                    newDetails[moduleName].Status = VbaModuleStatus.Inserted;
                }
                else if (group.Any(x => x.Action == ChangeAction.Delete))
                {
                    oldDetails[moduleName].Status = VbaModuleStatus.Deleted;
                }
                else
                {
                    // The pair is found by its new-side name, because the old name may differ. For
                    // example, Edit-only changes on "Sheet1" find the pair whose Item2 is "Sheet1"
                    // and mark both of its halves Edited. Single throws if no pair or more than
                    // one pair matches.
                    var (module1, module2) = _result.VbaModuleStructure.MatchingVbaModules.Single(x => x.Item2.Name.Equals(moduleName));
                    oldDetails[module1.Name].Status = VbaModuleStatus.Edited;
                    newDetails[module2.Name].Status = VbaModuleStatus.Edited;
                }
            }
        }

        private void SetVbaModuleContentStatus(Dictionary<string, VbaModuleDetails> oldDetails, Dictionary<string, VbaModuleDetails> newDetails)
        {
            foreach (var (oldModule, newModule) in _result.VbaModuleStructure.MatchingVbaModules)
            {
                // Differences are keyed by the new-side module name, and a missing key throws.
                var diff = _result.VbaModuleDifferences[newModule.Name];
                var content = GetContentStatus(diff);
                oldDetails[oldModule.Name].ContentStatus = content;
                newDetails[newModule.Name].ContentStatus = content;
            }

            foreach (var vbaModule in _result.VbaModuleStructure.InsertedVbaModules)
            {
                // A whole inserted module is counted as one insertion, not once per difference.
                var content = new VbaModuleContentStatus
                {
                    Insertions = 1,
                    Edits = 0,
                    Deletions = 0
                };
                newDetails[vbaModule.Name].ContentStatus = content;
            }

            foreach (var vbaModule in _result.VbaModuleStructure.DeletedVbaModules)
            {
                var content = new VbaModuleContentStatus()
                {
                    Insertions = 0,
                    Edits = 0,
                    Deletions = 1
                };
                oldDetails[vbaModule.Name].ContentStatus = content;
            }
        }

        /// <summary>
        /// Each action is counted separately, and actions other than these three are ignored. For
        /// example, differences of Insert, Insert, Edit give Insertions 2, Edits 1, Deletions 0.
        /// </summary>
        private static VbaModuleContentStatus GetContentStatus(List<ExcelDifference> differences)
        {
            return new VbaModuleContentStatus()
            {
                Insertions = differences.Count(x => x.Action == ChangeAction.Insert),
                Edits = differences.Count(x => x.Action == ChangeAction.Edit),
                Deletions = differences.Count(x => x.Action == ChangeAction.Delete)
            };
        }

        /// <summary>
        /// Matched pairs keep both names, since the old and new names can differ.
        /// </summary>
        public Models.VbaModuleStructure GetVbaModuleStructure()
        {
            return new Models.VbaModuleStructure()
            {
                DeletedModules = _result.VbaModuleStructure.DeletedVbaModules.Select(x => x.Name).ToList(),
                InsertedModules = _result.VbaModuleStructure.InsertedVbaModules.Select(x => x.Name).ToList(),
                MatchingModules = _result.VbaModuleStructure.MatchingVbaModules.Select(x => new MatchingModule()
                {
                    Name1 = x.Item1.Name,
                    Name2 = x.Item2.Name,
                }).ToList(),
            };
        }
    }
}
