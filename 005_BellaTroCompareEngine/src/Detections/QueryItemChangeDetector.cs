/*
 * Compares an old and a new Power Query formula, either of which may be null, and lists the
 * changes between them. It first reports a parameter edit, insert or delete when the formulas are
 * parameters, then per-step inserts, deletes and edits. Steps are paired across the two versions
 * by the fuzzy similarity of their values to find renames, and old names are rewritten to their
 * matched new names before the two name lists are diffed line by line with DiffPlex. Each aligned
 * diff row becomes an insert, a delete or, after the old step is run through QueryItemTransformer,
 * a possible edit.
 */
namespace BellaTro.Compare.Engine.Detections
{
    using FuzzySharp;
    using BellaTro.Compare.Engine.Utility;
    using BellaTro.Compare.Model.Changes;
    using BellaTro.Compare.Model.Changes.Query;
    using DiffPlex;
    using DiffPlex.DiffBuilder;

    public class QueryItemChangeDetector
    {
        private readonly Aspose.Cells.QueryTables.PowerQueryFormula _query1;
        private readonly Aspose.Cells.QueryTables.PowerQueryFormula _query2;

        public QueryItemChangeDetector(Aspose.Cells.QueryTables.PowerQueryFormula query1, Aspose.Cells.QueryTables.PowerQueryFormula query2)
        {
            _query1 = query1;
            _query2 = query2;
        }

        /// <summary>
        /// Parameter changes always come before step changes in the returned list, and each call
        /// builds a new list from the two formulas held since construction.
        /// </summary>
        public List<QueryItemChange> DetectChanges()
        {
            List<QueryItemChange> changes = new List<QueryItemChange>();
            changes.AddRange(DetectQueryParameterChanges());
            changes.AddRange(DetectQueryItemChanges());
            return changes;
        }

        private List<QueryItemChange> DetectQueryParameterChanges()
        {
            List<QueryItemChange> result;
            // When one side is a parameter and the other is a non-null formula of another kind, no
            // branch matches and the result is empty. An edit takes the new parameter's name.
            if (_query1 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter parameter1 && _query2 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter parameter2)
            {
                if (parameter1.Value != parameter2.Value)
                    result = [
                        new QueryParameterEdit(parameter2.Name, parameter1.Value, parameter2.Value)
                    ];
                else
                    result = [
                    ];
            }
            else if (_query1 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter deletedParameter && _query2 == null)
                result = [
                    new QueryParameterDelete(deletedParameter.Name, deletedParameter.Value)
                ];
            else
                result = (_query1 == null && _query2 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter insertedParameter) ? [
                    new QueryParameterInsert(insertedParameter.Name, insertedParameter.Value)
                ] : [
                ];
            return result;
        }

        private List<QueryItemChange> DetectQueryItemChanges()
        {
            List<QueryItemChange> changes = new List<QueryItemChange>();
            // The change's query name comes from the new formula and falls back to the old one
            // when the new formula or its name is null.
            string query = _query2?.Name ?? _query1?.Name;
            // A missing formula or item collection gives an empty list, so a query present on one
            // side only yields all its steps as inserts or deletes.
            List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> oldSteps = _query1?.PowerQueryFormulaItems?.ToList() ?? [];
            List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> newSteps = _query2?.PowerQueryFormulaItems?.ToList() ?? [];
            (Dictionary<string, string> newNameByOld, Dictionary<string, string> oldNameByNew) = DetectRenamedItems(oldSteps, newSteps);
            // Renamed old steps are written under their new names so the diff lines them up with
            // their counterparts. For example, an old step "Filtered" matched to a new "Kept"
            // makes the left line "Kept", giving an Unchanged or Modified row rather than a delete
            // plus an insert.
            string left = string.Join('\n', oldSteps.Select((Aspose.Cells.QueryTables.PowerQueryFormulaItem item) => (!newNameByOld.TryGetValue(item.Name, out string newName)) ? item.Name : newName));
            string right = string.Join('\n', newSteps.Select((Aspose.Cells.QueryTables.PowerQueryFormulaItem item) => item.Name));
            // The side-by-side model pads both sides to the same number of lines, so Zip pairs
            // them row for row. The index is therefore the diff row position, not a position in
            // either step list.
            DiffPlex.DiffBuilder.Model.SideBySideDiffModel sideBySideDiffModel = new SideBySideDiffBuilder(new Differ()).BuildDiffModel(left, right);
            QueryItemTransformer queryItemTransformer = new QueryItemTransformer(oldSteps, newSteps);
            foreach (var row in sideBySideDiffModel.OldText.Lines.Zip(sideBySideDiffModel.NewText.Lines, (DiffPlex.DiffBuilder.Model.DiffPiece line, DiffPlex.DiffBuilder.Model.DiffPiece newLine) => new
            {
                newLine,
                line
            }).Select((value, index) => new
            {
                index,
                value
            }))
            {
                int index = row.index;
                DiffPlex.DiffBuilder.Model.DiffPiece line = row.value.line;
                DiffPlex.DiffBuilder.Model.DiffPiece newLine = row.value.newLine;
                // The left text carries the rewritten name, so it is mapped back to the original
                // old name. Padding lines have null text, which is why the empty string is used as
                // the lookup key.
                string oldName = oldNameByNew.TryGetValue(line.Text ?? "", out string originalName) ? originalName : line.Text;
                // Find yields null when no step has the name, and it yields the first step when
                // names repeat.
                Aspose.Cells.QueryTables.PowerQueryFormulaItem oldStep = oldSteps.Find((Aspose.Cells.QueryTables.PowerQueryFormulaItem x) => x.Name == oldName);
                Aspose.Cells.QueryTables.PowerQueryFormulaItem newStep = newSteps.Find((Aspose.Cells.QueryTables.PowerQueryFormulaItem x) => x.Name == newLine.Text);
                // The new side is tested first, so a row whose new line is Inserted becomes an
                // insert before the old side is looked at.
                if (newLine.Type == DiffPlex.DiffBuilder.Model.ChangeType.Inserted)
                {
                    changes.Add(new QueryItemInsert(query, newStep.Name, newStep.Value, index));
                }
                else if (line.Type == DiffPlex.DiffBuilder.Model.ChangeType.Deleted)
                {
                    changes.Add(new QueryItemDelete(query, oldStep.Name, oldStep.Value, index));
                }
                else
                {
                    DiffPlex.DiffBuilder.Model.ChangeType type = line.Type;
                    if (type == DiffPlex.DiffBuilder.Model.ChangeType.Unchanged || type == DiffPlex.DiffBuilder.Model.ChangeType.Modified)
                    {
                        // The old step's value is transformed using both names and then compared
                        // with the new value. The edit stores the transformed text, not the raw
                        // old value.
                        string result = queryItemTransformer.TransformQueryItem(oldStep.Name, newStep.Name, oldStep.Value, out TransformedStep step);
                        // An edit is kept when the diff row is Modified, when the transformed
                        // value still differs from the new value, or when the step was renamed. An
                        // Unchanged row with equal names and matching values adds nothing.
                        if (line.Type == DiffPlex.DiffBuilder.Model.ChangeType.Modified || result != newStep.Value || oldStep.Name != newStep.Name)
                        {
                            changes.Add(new QueryItemEdit(query, oldStep.Name, result, newStep.Name, newStep.Value, step, index));
                        }
                    }
                }
            }
            return changes;
        }

        /// <summary>
        /// Pairs each old step with the new step whose value is most similar, with a Fuzz.Ratio
        /// above 80 required. For example, ratios of 85 and 92 pick the 92 match, while 80 alone
        /// matches nothing. A pair is recorded only when the names differ. If two old steps pick
        /// the same new step, only the first pair is kept.
        /// </summary>
        private (Dictionary<string, string>, Dictionary<string, string>) DetectRenamedItems(List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> oldSteps, List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> newSteps)
        {
            Dictionary<string, string> newNameByOld = [];
            Dictionary<string, string> oldNameByNew = [];
            foreach (Aspose.Cells.QueryTables.PowerQueryFormulaItem oldStep in oldSteps)
            {
                int bestRatio = 0;
                Aspose.Cells.QueryTables.PowerQueryFormulaItem bestMatch = null;
                foreach (Aspose.Cells.QueryTables.PowerQueryFormulaItem newStep in newSteps)
                {
                    int ratio = Fuzz.Ratio(oldStep.Value, newStep.Value);
                    // Ratio runs from 0 to 100, and the strict comparisons keep the first new step
                    // among equal best ratios.
                    if (ratio > 80 && ratio > bestRatio)
                    {
                        bestRatio = ratio;
                        bestMatch = newStep;
                    }
                }
                // Checking oldNameByNew stops a second old step from claiming a new name that is
                // already taken, which Add would otherwise reject with an exception.
                if (bestMatch != null && oldStep.Name != bestMatch.Name && !oldNameByNew.ContainsKey(bestMatch.Name))
                {
                    newNameByOld.Add(oldStep.Name, bestMatch.Name);
                    oldNameByNew.Add(bestMatch.Name, oldStep.Name);
                }
            }
            return (newNameByOld, oldNameByNew);
        }
    }
}
