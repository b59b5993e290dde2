/*
 * Pairs the worksheets of two collections in three passes. The first pass pairs sheets that have
 * equal names. Sheets left unpaired on both sides are then paired by UniqueId, and whatever is
 * still unpaired is paired by TabId. Anything left only in the first collection is reported as
 * deleted and anything only in the second as inserted. The passes run in that order, and each
 * narrows the name lists that the next one sees.
 */
using Aspose.Cells;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.Engine.Analysis;

public class WorksheetAnalysis
{
    private readonly WorksheetCollection _sheets1;
    private readonly WorksheetCollection _sheets2;

    public WorksheetAnalysis(WorksheetCollection sheets1, WorksheetCollection sheets2)
    {
        this._sheets1 = sheets1;
        this._sheets2 = sheets2;
    }

    public WorkbookStructure GetStructure(CancellationToken cancellationToken)
    {
        List<(Worksheet sheet1, Worksheet sheet2)> matches = MatchWorksheetsByName().ToList();
        // Deleted holds the names from the first collection that no name match claimed.
        List<string> deleted = _sheets1.Select((Worksheet worksheet) => worksheet.Name).Except(matches.Select(((Worksheet sheet1, Worksheet sheet2) x) => x.sheet1.Name))
            .ToList();
        List<string> inserted = _sheets2.Select((Worksheet worksheet) => worksheet.Name).Except(matches.Select(((Worksheet sheet1, Worksheet sheet2) x) => x.sheet2.Name)).ToList();

        // A fallback pass is useful only when both sides still have unpaired sheets.
        if (deleted.Any() && inserted.Any())
        {
            var idMatches = MatchWorksheetsByProperty(deleted, inserted, worksheet => worksheet.UniqueId).ToList();
            if (idMatches.Any())
            {
                matches.AddRange(idMatches);
                // Removing the newly paired names keeps the TabId pass from pairing a sheet a
                // second time.
                deleted = deleted.Except(idMatches.Select(x => x.sheet1.Name)).ToList();
                inserted = inserted.Except(idMatches.Select(x => x.sheet2.Name)).ToList();
            }
        }

        if (deleted.Any() && inserted.Any())
        {
            var tabIdMatches = MatchWorksheetsByProperty(deleted, inserted, worksheet => worksheet.TabId).ToList();
            if (tabIdMatches.Any())
            {
                matches.AddRange(tabIdMatches);
                deleted = deleted.Except(tabIdMatches.Select(x => x.sheet1.Name)).ToList();
                inserted = inserted.Except(tabIdMatches.Select(x => x.sheet2.Name)).ToList();
            }
        }

        // Leftover names are turned back into sheets through the collection indexers.
        var insertedWorksheets = inserted.Select(worksheetName => _sheets2[worksheetName]).ToList();
        var deletedWorksheets = deleted.Select(worksheetName => _sheets1[worksheetName]).ToList();

        // Cancellation is checked once, after all matching and before the result is built.
        cancellationToken.ThrowIfCancellationRequested();

        return new WorkbookStructure
        {
            InsertedWorksheets = insertedWorksheets,
            DeletedWorksheets = deletedWorksheets,
            MatchingWorksheets = matches
        };
    }

    private IEnumerable<(Worksheet sheet1, Worksheet sheet2)> MatchWorksheetsByName()
    {
        return _sheets1.Join(_sheets2,
            w1 => w1.Name,
            w2 => w2.Name,
            (w1, w2) => (w1, w2));
    }

    /// <summary>
    /// Keys come back as object, so Join compares the boxed values with Equals. Sheets that share a
    /// key pair with every sheet that has the same key on the other side.
    /// </summary>
    private IEnumerable<(Worksheet sheet1, Worksheet sheet2)> MatchWorksheetsByProperty(IEnumerable<string> sheetNames1, IEnumerable<string> sheetNames2, Func<Worksheet, object> selector)
    {
        var worksheetsWithId1 = sheetNames1
            .Select(name => _sheets1[name])
            .Select(worksheet1 => new
            {
                Worksheet = worksheet1, Id = selector(worksheet1)
            }).ToList();

        var worksheetsWithId2 = sheetNames2
            .Select(name => _sheets2[name])
            .Select(worksheet2 => new
            {
                Worksheet = worksheet2, Id = selector(worksheet2)
            }).ToList();

        return worksheetsWithId1.Join(worksheetsWithId2,
            w1 => w1.Id,
            w2 => w2.Id,
            (w1, w2) => (w1.Worksheet, w2.Worksheet));
    }
}
