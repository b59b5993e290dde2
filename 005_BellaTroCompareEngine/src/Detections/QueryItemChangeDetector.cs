namespace BellaTro.Compare.Engine.Detections
{
    using FuzzySharp;
    using BellaTro.Compare.Engine.Utility;
    using BellaTro.Compare.Model.Changes;
    using BellaTro.Compare.Model.Changes.Query;
    using DiffPlex;
    using DiffPlex.DiffBuilder;

    /// <summary>
    /// Finds changes between two versions of one Power Query formula. Either side may be null,
    /// which stands for a query that exists only in the other workbook.
    /// </summary>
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
        /// Parameter changes come before step changes in the returned list.
        /// </summary>
        public List<QueryItemChange> DetectChanges()
        {
            List<QueryItemChange> list = new List<QueryItemChange>();
            list.AddRange(DetectQueryParameterChanges());
            list.AddRange(DetectQueryItemChanges());
            return list;
        }

        private List<QueryItemChange> DetectQueryParameterChanges()
        {
            Aspose.Cells.QueryTables.PowerQueryFormula query1 = _query1;
            Aspose.Cells.QueryTables.PowerQueryFormula query2 = _query2;
            List<QueryItemChange> result;
            // Only a parameter on both sides yields an edit, and only when the values differ. A
            // parameter on one side with null on the other yields a delete or an insert. Any other
            // pairing yields nothing here.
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
            else if (_query1 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter parameter5 && _query2 == null)
                result = [
                    new QueryParameterDelete(parameter5.Name, parameter5.Value)
                ];
            else
                result = (_query1 == null && _query2 is Aspose.Cells.QueryTables.PowerQueryFormulaParameter parameter4) ? [
                    new QueryParameterInsert(parameter4.Name, parameter4.Value)
                ] : [
                ];
            return result;
        }

        private List<QueryItemChange> DetectQueryItemChanges()
        {
            List<QueryItemChange> list = new List<QueryItemChange>();
            // The new name wins, so a renamed query is reported under its name in the second
            // workbook.
            string query = _query2?.Name ?? _query1?.Name;
            List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> list2 = _query1?.PowerQueryFormulaItems?.ToList() ?? [];
            List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> list3 = _query2?.PowerQueryFormulaItems?.ToList() ?? [];
            (Dictionary<string, string> renames1, Dictionary<string, string> renames2) = DetectRenamedItems(list2, list3);
            // Old step names are replaced by their matched new names before diffing. A renamed
            // step then lines up as unchanged instead of showing as a delete plus an insert.
            string left = string.Join('\n', list2.Select((Aspose.Cells.QueryTables.PowerQueryFormulaItem item) => (!renames1.TryGetValue(item.Name, out string value)) ? item.Name : value));
            string right = string.Join('\n', list3.Select((Aspose.Cells.QueryTables.PowerQueryFormulaItem item) => item.Name));
            DiffPlex.DiffBuilder.Model.SideBySideDiffModel sideBySideDiffModel = new SideBySideDiffBuilder(new Differ()).BuildDiffModel(left, right);
            QueryItemTransformer queryItemTransformer = new QueryItemTransformer(list2, list3);
            // Old and new lines are paired by position. The index counts rows of the side-by-side
            // model, not positions in either list.
            foreach (var item2 in sideBySideDiffModel.OldText.Lines.Zip(sideBySideDiffModel.NewText.Lines, (DiffPlex.DiffBuilder.Model.DiffPiece line, DiffPlex.DiffBuilder.Model.DiffPiece newLine) => new
            {
                newLine,
                line
            }).Select((value, index) => new
            {
                index,
                value
            }))
            {
                int index = item2.index;
                DiffPlex.DiffBuilder.Model.DiffPiece line = item2.value.line;
                DiffPlex.DiffBuilder.Model.DiffPiece newLine = item2.value.newLine;
                // The diff text carries new names on the old side, so this maps back to the old
                // name to find the original step.
                string adjustedName1 = renames2.TryGetValue(line.Text ?? "", out string value2) ? value2 : line.Text;
                Aspose.Cells.QueryTables.PowerQueryFormulaItem powerQueryFormulaItem = list2.Find((Aspose.Cells.QueryTables.PowerQueryFormulaItem x) => x.Name == adjustedName1);
                Aspose.Cells.QueryTables.PowerQueryFormulaItem powerQueryFormulaItem2 = list3.Find((Aspose.Cells.QueryTables.PowerQueryFormulaItem x) => x.Name == newLine.Text);
                if (newLine.Type == DiffPlex.DiffBuilder.Model.ChangeType.Inserted)
                {
                    list.Add(new QueryItemInsert(query, powerQueryFormulaItem2.Name, powerQueryFormulaItem2.Value, index));
                }
                else if (line.Type == DiffPlex.DiffBuilder.Model.ChangeType.Deleted)
                {
                    list.Add(new QueryItemDelete(query, powerQueryFormulaItem.Name, powerQueryFormulaItem.Value, index));
                }
                else
                {
                    DiffPlex.DiffBuilder.Model.ChangeType type = line.Type;
                    if (type == DiffPlex.DiffBuilder.Model.ChangeType.Unchanged || type == DiffPlex.DiffBuilder.Model.ChangeType.Modified)
                    {
                        string result = queryItemTransformer.TransformQueryItem(powerQueryFormulaItem.Name, powerQueryFormulaItem2.Name, powerQueryFormulaItem.Value, out TransformedStep step);
                        // Unchanged lines are still edits if the transformed old value differs
                        // from the new value, or if the step was renamed.
                        if (line.Type == DiffPlex.DiffBuilder.Model.ChangeType.Modified || result != powerQueryFormulaItem2.Value || powerQueryFormulaItem.Name != powerQueryFormulaItem2.Name)
                        {
                            list.Add(new QueryItemEdit(query, powerQueryFormulaItem.Name, result, powerQueryFormulaItem2.Name, powerQueryFormulaItem2.Value, step, index));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Pairs each old step with the new step whose value is most similar, with a Fuzz.Ratio
        /// above 80 required. For example, ratios of 85 and 92 pick the 92 match, while 80 alone
        /// matches nothing. A pair is recorded only when the names differ. If two old steps pick
        /// the same new step, only the first pair is kept.
        /// </summary>
        private (Dictionary<string, string>, Dictionary<string, string>) DetectRenamedItems(List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> list1, List<Aspose.Cells.QueryTables.PowerQueryFormulaItem> list2)
        {
            Dictionary<string, string> dictionary = [];
            Dictionary<string, string> dictionary2 = [];
            foreach (Aspose.Cells.QueryTables.PowerQueryFormulaItem item in list1)
            {
                int num = 0;
                Aspose.Cells.QueryTables.PowerQueryFormulaItem powerQueryFormulaItem = null;
                foreach (Aspose.Cells.QueryTables.PowerQueryFormulaItem item2 in list2)
                {
                    int num2 = Fuzz.Ratio(item.Value, item2.Value);
                    if (num2 > 80 && num2 > num)
                    {
                        num = num2;
                        powerQueryFormulaItem = item2;
                    }
                }
                if (powerQueryFormulaItem != null && item.Name != powerQueryFormulaItem.Name && !dictionary2.ContainsKey(powerQueryFormulaItem.Name))
                {
                    dictionary.Add(item.Name, powerQueryFormulaItem.Name);
                    dictionary2.Add(powerQueryFormulaItem.Name, item.Name);
                }
            }
            return (dictionary, dictionary2);
        }
    }
}
