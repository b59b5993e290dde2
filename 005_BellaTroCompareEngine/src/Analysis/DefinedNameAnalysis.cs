using Aspose.Cells;
using BellaTro.Compare.Engine.Utility;
using BellaTro.Compare.Model.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaTro.Compare.Engine.Analysis
{
    /// <summary>
    /// Pairs the defined names of two workbooks scope by scope and sorts each one into matched,
    /// inserted or deleted, keeping the scope name beside it.
    /// </summary>
    public class DefinedNameAnalysis
    {
        private readonly FormulaTransformer _formulaTransformer;
        /// <summary>
        /// Names grouped by scope key: 0 for workbook-level names, and the worksheet index plus one
        /// for names scoped to a sheet.
        /// </summary>
        private readonly ILookup<int, Name> _names1;
        private readonly ILookup<int, Name> _names2;
        private readonly WorkbookStructure _workbookStructure;
        private readonly List<(Name, string)> _insertedDefinedNames = new(); // Name + parent/scope
        private readonly List<(Name, string)> _deletedDefinedNames = new(); // Name + parent/scope
        private readonly List<(Name, Name, string, string)> _matchingDefinedNames = new(); // Name1 + scope1 + Name2 + scope2

        public DefinedNameAnalysis(NameCollection collection1, NameCollection collection2, WorkbookStructure workbookStructure, FormulaTransformer formulaTransformer)
        {
            _workbookStructure = workbookStructure;
            _names1 = CollectDefinedNames(collection1);
            _names2 = CollectDefinedNames(collection2);
            _formulaTransformer = formulaTransformer;
        }

        private ILookup<int, Name> CollectDefinedNames(NameCollection collection)
        {
            // Groups defined names by their scope (Worksheet index)
            return collection
                .Where(x => x.RefersTo != null && !IsBuiltInDefinedName(x))
                .ToLookup(x => x.SheetIndex);
        }

        /// <summary>
        /// Checks if the given defined name is a built-in defined name by checking if the text starts with '_xlfn.', '_xlnm.', 'wrn.', or 'Slicer_'.
        /// Additionally, it checks if its visible property is set to false, as this is "generally" considered built-in.  
        /// Hidden defined names are generally hidden by the author to be used for internal purposes, such as macros or VBA functions.
        /// </summary>
        private bool IsBuiltInDefinedName(Name name)
        {
            // Excel-buil-in
            return !name.IsVisible
                ||
                name.Text.StartsWith("_xlfn.") ||
                name.Text.StartsWith("_xlnm.") ||
                name.Text.StartsWith("wrn.") ||
                name.Text.StartsWith("Slicer_") ||
                name.Text.Equals("Print_Area") ||
                name.Text.Equals("Print_Titles") ||
                name.Text.EndsWith("_FilterDatabase") ||
                name.Text.EndsWith("!Criteria");
        }

        public DefinedNameStructure GetStructure(System.Threading.CancellationToken cancellationToken)
        {
            // Global
            InvestigateDefinedNames([.. _names1[0]], [.. _names2[0]]);

            // The cancellation check sits between phases, so a cancel takes effect only at these
            // points and the lists may already be partly filled.
            cancellationToken.ThrowIfCancellationRequested();

            // Match overlapping wsConfigs
            foreach ((var sheet1, var sheet2) in _workbookStructure.MatchingWorksheets)
            {
                // Sheet-scoped names are looked up at the worksheet index plus one, because index
                // 0 holds the workbook-level names; a sheet at index 2 has its names under key 3.
                InvestigateDefinedNames([.. _names1[sheet1.Index + 1]], [.. _names2[sheet2.Index + 1]], sheet1.Name, sheet2.Name);
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Deleted wsConfigs
            foreach (Worksheet? deletedWorksheet in _workbookStructure.DeletedWorksheets)
            {
                // Every name on a deleted sheet counts as deleted, with no attempt to pair it.
                _deletedDefinedNames.AddRange(_names1[deletedWorksheet.Index + 1].Select(x => (x, deletedWorksheet.Name)));
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Inserted wsConfigs
            foreach (Worksheet? insertedWorksheet in _workbookStructure.InsertedWorksheets)
            {
                _insertedDefinedNames.AddRange(_names2[insertedWorksheet.Index + 1].Select(x => (x, insertedWorksheet.Name)));
            }

            cancellationToken.ThrowIfCancellationRequested();

            // The result shares the internal lists, so calling this method again would add every
            // entry a second time.
            return new DefinedNameStructure
            {
                InsertedDefinedNames = _insertedDefinedNames,
                DeletedDefinedNames = _deletedDefinedNames,
                MatchedDefinedNames = _matchingDefinedNames
            };
        }

        /// <summary>
        /// Investigates defined names in two different scopes (lists of Names) and matches/compares them.
        /// </summary>
        private void InvestigateDefinedNames(List<Name> definedNames1, List<Name> definedNames2, string? scope1 = null, string? scope2 = null)
        {
            // When only one side has names, everything goes straight into deleted or inserted.
            // When both sides are empty, the else branch adds nothing.
            if (definedNames1.Any() && definedNames2.Any())
            {
                // Match defined names by text
                var matchedDefinedNames = MatchDefinedNames(definedNames1, definedNames2, scope1, scope2);
                _matchingDefinedNames.AddRange(matchedDefinedNames);
                // Whatever was not paired, by text or by a unique value, counts as deleted (side
                // one) or inserted (side two), so each name ends up in exactly one list.
                _deletedDefinedNames.AddRange(definedNames1.Except(matchedDefinedNames.Select(x => x.Item1)).Select(x => (x, scope1)));
                _insertedDefinedNames.AddRange(definedNames2.Except(matchedDefinedNames.Select(x => x.Item2)).Select(x => (x, scope2)));

            }
            else if (definedNames1.Any() == true)
            {
                // Deleted defined names
                _deletedDefinedNames.AddRange(definedNames1.Select(x => (x, scope1)));
            }
            else
            {
                // Inserted defined names
                _insertedDefinedNames.AddRange(definedNames2.Select(x => (x, scope2)));
            }
        }
        /// <summary>
        /// Matches defined names between two scopes (lists of Names).
        /// </summary>
        private List<(Name, Name, string, string)> MatchDefinedNames(List<Name> definedNames1, List<Name> definedNames2, string? scope1 = null, string? scope2 = null)
        {
            // Each scope have its own set of unique names.
            // Before we compare, we need to match on name & formula definition.
            // Only truly unique names will be directly compared.

            // First step is to build dictionaries that contain both the name and its value.
            var dict1 = definedNames1.ToDictionary(x => x.Text, x => x);
            // Text is assumed to be unique within a scope; a repeated text would make ToDictionary
            // throw.
            var dict2 = definedNames2.ToDictionary(x => x.Text, x => x);

            // Find matching unique keys
            var matchingNames = dict1.Keys.Intersect(dict2.Keys).ToList();
            // Only names with no same-text partner take part in the value matching below.
            var uniqueNames1 = dict1.Keys.Except(matchingNames).ToList();
            var uniqueNames2 = dict2.Keys.Except(matchingNames).ToList();

            // Add the matching names to the result later as (Name, Name, scope1, scope2)
            var result = matchingNames.Select(name => (dict1[name], dict2[name], scope1, scope2)).ToList();

            // Second step is to match the remaining names that have a unique, identical value
            if (uniqueNames1.Any() &&  uniqueNames2.Any())
            {
                // Determine set of unique values for dict1
                var uniqueValues1 = dict1
                    .Where(x => uniqueNames1.Contains(x.Key))
                    .GroupBy(x => TransformDefinedNameValue(x.Value, scope1))
                    .Where(x => x.Count() == 1)
                    .Select(x => (x.Key, x.First().Value));

                // Determine set of unique values for dict2
                var uniqueValues2 = dict2
                    .Where(x => uniqueNames2.Contains(x.Key))
                    .GroupBy(x => x.Value.RefersTo)
                    .Where(x => x.Count() == 1)
                    .Select(x => (x.Key, x.First().Value));

                // Merge unique values to map to each other
                var joinedValues = uniqueValues1.Join(
                    uniqueValues2,
                    n1 => n1.Key,
                    n2 => n2.Key,
                    (n1, n2) => (n1.Value, n2.Value, scope1, scope2));

                // Only a value held by exactly one leftover name on each side produces a pair;
                // values shared by two or more names stay unpaired.
                result.AddRange(joinedValues);
            }

            return result;
        }

        /// <summary>
        /// Formulas starting with '=' pass through the transformer with the scope. Other values,
        /// including null, come back unchanged.
        /// </summary>
        private string TransformDefinedNameValue(Name name, string? scope)
        {
            // We only need to translate it if it refers to relative references and or other workbooks (+ those relate direct to ranges)
            if (name.RefersTo != null && name.RefersTo.StartsWith('='))
            {
                return _formulaTransformer.Transform(name.RefersTo, scope);
            }
            else
            {
                return name.RefersTo;
            }
        }
    }
}
