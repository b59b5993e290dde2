/*
 * Checks row and column insertion and deletion, the pairing of cells after both, and the Basic
 * mode that compares rows by position. Most tests build their sheets from one shared table,
 * reshaping it with LINQ to add or drop a column.
 */
using BellaTro.Compare.Model;
using BellaTro.Compare.Model.Changes.Cell;
using BellaTro.Compare.Model.Changes.Worksheet;
using BellaTro.Compare.Model.Differences.Worksheet;
using Xunit;
using static BellaTroCompareEngine.Tests.TestWorkbooks;

namespace BellaTroCompareEngine.Tests;

public class RowColumnTests
{
    /// <summary>
    /// A header plus six data rows, three columns wide, so a whole column change touches seven
    /// cells.
    /// </summary>
    private static readonly object?[][] Table =
        [["Name", "Qty", "Price"], ["a", 1, 5], ["b", 2, 6], ["c", 3, 7], ["d", 4, 8], ["e", 5, 9], ["f", 6, 10]];

    [Fact]
    public void InsertedRowIsOneDifference()
    {
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2], ["c", 3]),
            Sheet(["Name", "Qty"], ["a", 1], ["x", 9], ["b", 2], ["c", 3]));

        var difference = Assert.IsType<RowsInserted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Row 3 was inserted", difference.Text);
        // RowInsert.Row is 2 for the row the text calls 3, so it counts from zero.
        Assert.Equal(2, Assert.IsType<RowInsert>(difference.Changes[0]).Row);
        Assert.Equal(["Data!A3", "Data!B3"], difference.Changes.OfType<ValueInsert>().Select(x => x.Location));
        // Only the second file has the inserted row, so only that side gets a link, to the whole
        // row 3:3.
        Assert.Null(difference.LinkToExcel1);
        Assert.Equal(["Data", "3:3"], difference.LinkToExcel2);
    }

    [Fact]
    public void DeletedRowIsOneDifference()
    {
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2], ["c", 3]),
            Sheet(["Name", "Qty"], ["a", 1], ["c", 3]));

        var difference = Assert.IsType<RowsDeleted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Row 3 was deleted", difference.Text);
        Assert.Equal(["Data!A3", "Data!B3"], difference.Changes.OfType<ValueDelete>().Select(x => x.Location));
    }

    [Fact]
    public void InsertedColumnIsOneDifference()
    {
        // Every row gets "n" after Name, which pushes Qty and Price right, so seven new cells make
        // up the inserted column B.
        var result = Compare(Sheet(Table), Sheet(Table.Select(row => (object?[])[row[0], "n", row[1], row[2]]).ToArray()));

        var difference = Assert.IsType<ColumnsInserted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Column B was inserted", difference.Text);
        Assert.Equal(7, difference.Changes.OfType<ValueInsert>().Count());
    }

    [Fact]
    public void DeletedColumnIsOneDifference()
    {
        var result = Compare(Sheet(Table), Sheet(Table.Select(row => (object?[])[row[0], row[2]]).ToArray()));

        var difference = Assert.IsType<ColumnsDeleted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Column B was deleted", difference.Text);
        Assert.Equal(["Data", "B:B"], difference.LinkToExcel1);
    }

    [Fact]
    public void CellsAfterAnInsertedRowAndColumnAreComparedWithTheirMovedCounterparts()
    {
        var changed = Table.Select(row => (object?[])[row[0], "n", row[1], row[2]]).ToList();
        // Index 3 is sheet row 4, right after the c row.
        changed.Insert(3, ["x", "n", 0, 0]);
        // Index 6 is now the e row, moved from sheet row 6 to row 7; its index 3 is Price, now in
        // column D, so 9 becomes 99 at D7 and links back to C6 in the first file.
        changed[6][3] = 99;

        var result = Compare(Sheet(Table), Sheet(changed.ToArray()));

        Assert.Equal(["Row 4 was inserted", "Column B was inserted", "Value edited in cell D7"], result.AllDifferences.Select(x => x.Text));
        var edit = Assert.IsType<ValueEdit>(result.AllDifferences[2].Changes.Single());
        Assert.Equal((9.0, 99.0), (edit.Value1, edit.Value2));
        Assert.Equal(["Data", "C6"], result.AllDifferences[2].LinkToExcel1);
    }

    [Fact]
    public void BasicModeComparesRowsByPosition()
    {
        // Compared by position, rows 2 and 3 each meet a different row (a against x, b against a),
        // so every cell differs, and row 4 of the second file has no counterpart.
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2]),
            Sheet(["Name", "Qty"], ["x", 9], ["a", 1], ["b", 2]),
            ComparisonMode.Basic);

        Assert.Equal(["Values edited in cells A2:B3", "Values inserted in cells A4:B4"], result.AllDifferences.Select(x => x.Text));
        // No row insert is inferred in this mode, so there are no worksheet-level changes.
        Assert.Empty(result.WorksheetChanges);
    }

    [Fact]
    public void ChangedLastRowBelowAnInsertedRowIsComparedWithItsMovedRow()
    {
        // Total in row 5 of the first file and Sum in row 6 of the second differ in both cells,
        // yet past the inserted row they are paired as an edit, not a delete plus an insert.
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2], ["c", 3], ["Total", 6]),
            Sheet(["Name", "Qty"], ["a", 1], ["x", 9], ["b", 2], ["c", 3], ["Sum", 15]));

        Assert.Equal(["Row 3 was inserted", "Values edited in cells A6:B6"], result.AllDifferences.Select(x => x.Text));
        Assert.Equal([("Total", "Sum"), (6.0, 15.0)], result.AllDifferences[1].Changes.Select(x => (x.Value1, x.Value2)));
    }
}
