/*
 * Checks workbook-level differences: sheet renames and how formulas follow them, inserted sheets
 * with their cells, deletion of an empty sheet, and defined names that are inserted, deleted,
 * edited or renamed. Each test builds its own sheets and compares them through TestWorkbooks.
 */
using BellaTro.Compare.Model.Changes.Workbook;
using BellaTro.Compare.Model.Differences.Workbook;
using Xunit;
using static BellaTroCompareEngine.Tests.TestWorkbooks;

namespace BellaTroCompareEngine.Tests;

public class WorkbookTests
{
    [Fact]
    public void RenamedSheetIsPairedWithItsOldName()
    {
        // Second is paired with Two as a rename even though its B1 value differs, 2 against 3.
        var result = Compare(
            workbook => { Fill(workbook.AddWorksheet("One"), ["a", "=Two!B1"]); Fill(workbook.AddWorksheet("Two"), ["b", 2]); },
            workbook => { Fill(workbook.AddWorksheet("One"), ["a", "=Second!B1"]); Fill(workbook.AddWorksheet("Second"), ["b", 3]); });

        // The formula in One follows the rename, so it is no change.
        Assert.Equal(["Worksheet 'Two' was renamed to 'Second'", "Value edited in cell B1"], result.AllDifferences.Select(x => x.Text));
        // Each side of the rename links to the sheet under the name it has in that file.
        Assert.Equal(["Two"], result.AllDifferences[0].LinkToExcel1);
        Assert.Equal(["Second"], result.AllDifferences[0].LinkToExcel2);
    }

    [Fact]
    public void InsertedSheetCarriesItsCells()
    {
        var result = Compare(
            workbook => Fill(workbook.AddWorksheet("One"), ["a", 1]),
            workbook => { Fill(workbook.AddWorksheet("One"), ["a", 1]); Fill(workbook.AddWorksheet("New"), ["n", 4]); });

        var difference = Assert.IsType<WorksheetInserted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Worksheet 'New' was inserted", difference.Text);
        Assert.IsType<WorksheetInsert>(difference.Changes[0]);
        // Three changes: the sheet insert and one insert for each non-empty cell, n and 4.
        Assert.Equal(3, difference.Changes.Count);
    }

    [Fact]
    public void DeletedEmptySheetIsAnEmptyWorksheetDifference()
    {
        // Gone is added without Fill, so it holds no cells.
        var result = Compare(
            workbook => { Fill(workbook.AddWorksheet("One"), ["a", 1]); workbook.AddWorksheet("Gone"); },
            workbook => Fill(workbook.AddWorksheet("One"), ["a", 1]));

        var difference = Assert.IsType<EmptyWorksheetDeleted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Empty worksheet 'Gone' was deleted", difference.Text);
        Assert.Null(difference.LinkToExcel2);
    }

    [Fact]
    public void DefinedNamesAreInsertedEditedRenamedAndDeleted()
    {
        // Rate keeps its name but moves from B1 to C1, an edit; Old and Renamed both point at C1,
        // a rename; Gone exists only in the first file and Added only in the second.
        var result = Compare(
            workbook =>
            {
                Fill(workbook.AddWorksheet("Data"), ["a", 1, 2]);
                workbook.DefinedNames.Add("Rate", "Data!$B$1");
                workbook.DefinedNames.Add("Old", "Data!$C$1");
                workbook.DefinedNames.Add("Gone", "Data!$A$1");
            },
            workbook =>
            {
                Fill(workbook.AddWorksheet("Data"), ["a", 1, 2]);
                workbook.DefinedNames.Add("Rate", "Data!$C$1");
                workbook.DefinedNames.Add("Renamed", "Data!$C$1");
                workbook.DefinedNames.Add("Added", "Data!$A$1:$B$1");
            });

        // The expected order is inserted, deleted, edited, renamed, which is not the order in
        // which the names were added.
        Assert.Equal(
            ["1 defined name was inserted", "1 defined name was deleted", "1 defined name was edited", "1 defined name was renamed"],
            result.AllDifferences.Select(x => x.Text));
        var edit = Assert.IsType<DefinedNameEdit>(result.AllDifferences[2].Changes.Single());
        // The stored values carry a leading = that was not in the text passed to DefinedNames.Add.
        Assert.Equal(("Rate", "=Data!$B$1", "=Data!$C$1"), (edit.DefinedName1, edit.DefinedValue1, edit.DefinedValue2));
        var rename = Assert.IsType<DefinedNameRename>(result.AllDifferences[3].Changes.Single());
        Assert.Equal(("Old", "Renamed"), (rename.DefinedName1, rename.DefinedName2));
    }
}
