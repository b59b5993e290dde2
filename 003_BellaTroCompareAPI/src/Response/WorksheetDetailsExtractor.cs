/*
 * Builds the per-worksheet details of a comparison from the two Aspose.Cells workbooks and the
 * ComparisonResult. GetDetails reads every sheet of each workbook into a dictionary keyed by sheet
 * name. It then sets each sheet's status from the structure changes, and its content counts from
 * the matched, inserted and deleted sheet lists. Both steps change the same WorksheetDetails
 * objects in place before they are returned as lists. GetWorkbookStructure turns the result's
 * sheet matching into name lists and works in any order relative to GetDetails. Every sheet name
 * the result uses must be a key in the dictionary it looks in, or the lookup throws.
 */
using Aspose.Cells;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences.Workbook;

namespace BellaTro.Compare.API.Response;

public class WorksheetDetailsExtractor
{
    private readonly Workbook _file1;
    private readonly Workbook _file2;
    private readonly ComparisonResult _result;

    public WorksheetDetailsExtractor(Workbook file1, Workbook file2, ComparisonResult result)
    {
        _file1 = file1;
        _file2 = file2;
        _result = result;
    }

    public (List<WorksheetDetails>, List<WorksheetDetails>) GetDetails()
    {
        // ToDictionary throws if two sheets share a name; the keys are compared case-sensitively,
        // as the result's names are.
        var details1 = GetWorksheetDetails(_file1).ToDictionary(x => x.Name);
        var details2 = GetWorksheetDetails(_file2).ToDictionary(x => x.Name);
        SetWorksheetStatus(details1, details2);
        SetWorksheetContentStatus(details1, details2);

        return (details1.Values.ToList(), details2.Values.ToList());
    }

    private IEnumerable<WorksheetDetails> GetWorksheetDetails(Workbook workbook)
    {
        // Lazy; ToDictionary enumerates it once. Hidden is the inverse of IsVisible.
        return workbook.Worksheets.Select(worksheet => new WorksheetDetails
        {
            Name = worksheet.Name,
            Slug = worksheet.Name,
            Index = worksheet.Index,
            Hidden = !worksheet.IsVisible,
            Protected = worksheet.IsProtected
        });
    }

    /// <summary>
    /// Only structure changes tied to a sheet count here; moves to another position in the sheet
    /// order are skipped so they do not mark a sheet as edited.
    /// </summary>
    private void SetWorksheetStatus(Dictionary<string, WorksheetDetails> details1, Dictionary<string, WorksheetDetails> details2)
    {
        var groups = _result.WorkbookChanges.Where(x =>
            x.Worksheet != null && x.Type != ChangeType.WorksheetOrderChange && x.Category == ChangeCategory.StructureChange).GroupBy(x => x.Worksheet!);

        foreach (var group in groups)
        {
            var sheet = group.Key;
            // An insert beats a delete, which beats any other change. A group with one Insert and
            // one Edit marks the sheet Inserted.
            if (group.Any(x => x.Action == ChangeAction.Insert))
            {
                // An inserted sheet exists only in the second workbook, so only details2 is
                // updated.
                details2[sheet].Status = WorksheetStatus.Inserted;
                continue;
            }

            if (group.Any(x => x.Action == ChangeAction.Delete))
            {
                // A deleted sheet exists only in the first workbook, so only details1 is updated.
                details1[sheet].Status = WorksheetStatus.Deleted;
                continue;
            }

            // The group key is taken as a second-workbook name. For a sheet renamed from A to B,
            // key B finds the pair (A, B), which marks A in details1 and B in details2. Single
            // throws if there is no pair, or more than one.
            var (sheet1, sheet2) = _result.WorkbookStructure.MatchingWorksheets.Single(x => x.Item2.Name.Equals(sheet));
            details1[sheet1.Name].Status = WorksheetStatus.Edited;
            details2[sheet2.Name].Status = WorksheetStatus.Edited;
        }
    }

    private void SetWorksheetContentStatus(Dictionary<string, WorksheetDetails> details1, Dictionary<string, WorksheetDetails> details2)
    {
        foreach (var (sheet1, sheet2) in _result.WorkbookStructure.MatchingWorksheets)
        {
            // WorksheetDifferences is keyed by the second-workbook name; the indexer throws if
            // that sheet has no entry.
            var worksheetDifferences = _result.WorksheetDifferences[sheet2.Name];

            // One object is shared by both sides. Three inserts and two edits give 3, 2 and 0 on
            // both sheets of the pair.
            var status = new WorksheetContentStatus
            {
                Insertions = worksheetDifferences.Count(x => x.Action == ChangeAction.Insert),
                Edits = worksheetDifferences.Count(x => x.Action == ChangeAction.Edit),
                Deletions = worksheetDifferences.Count(x => x.Action == ChangeAction.Delete),
            };

            details1[sheet1.Name].ContentStatus = status;
            details2[sheet2.Name].ContentStatus = status;
        }

        foreach (var sheet in _result.WorkbookStructure.InsertedWorksheets)
        {
            var insertedDifference =
                _result.WorkbookDifferences.OfType<WorksheetInserted>()
                    .FirstOrDefault(x => x.Worksheet.Equals(sheet.Name));

            // Counts 1 insertion if a WorksheetInserted difference names this sheet, otherwise 0.
            details2[sheet.Name].ContentStatus = new WorksheetContentStatus { Insertions = insertedDifference != null ? 1 : 0, Edits = 0, Deletions = 0 };
        }

        foreach (var sheet in _result.WorkbookStructure.DeletedWorksheets)
        {
            var deletedDifference =
                _result.WorkbookDifferences.OfType<WorksheetDeleted>()
                    .FirstOrDefault(x => x.Worksheet.Equals(sheet.Name));

            // Counts 1 deletion if a WorksheetDeleted difference names this sheet, otherwise 0.
            details1[sheet.Name].ContentStatus = new WorksheetContentStatus { Insertions = 0, Edits = 0, Deletions = deletedDifference != null ? 1 : 0 };
        }
    }

    public WorkbookStructure GetWorkbookStructure()
    {
        return new WorkbookStructure
        {
            DeletedWorksheets = _result.WorkbookStructure.DeletedWorksheets.Select(x => x.Name).ToList(),
            InsertedWorksheets = _result.WorkbookStructure.InsertedWorksheets.Select(x => x.Name).ToList(),
            MatchingWorksheets = _result.WorkbookStructure.MatchingWorksheets.Select(x => new MatchingWorksheet
            {
                Name1 = x.Item1.Name,
                Name2 = x.Item2.Name
            }).ToList(),
        };
    }
}
