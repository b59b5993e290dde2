/*
 * Checks how single-cell value edits, formula edits and adjacent cell deletions are reported. Each
 * test writes two one-sheet workbooks through TestWorkbooks and compares them. It then asserts the
 * difference type, its text, its individual changes and the sheet-and-cell link the difference
 * carries.
 */
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Changes.Cell;
using BellaTro.Compare.Model.Differences.Worksheet;
using Xunit;
using static BellaTroCompareEngine.Tests.TestWorkbooks;

namespace BellaTroCompareEngine.Tests;

public class CellChangeTests
{
    [Fact]
    public void ValueEditIsFoundAtItsCell()
    {
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2]),
            Sheet(["Name", "Qty"], ["a", 1], ["b", 5]));

        var difference = Assert.IsType<SingleCellEdited>(Assert.Single(result.AllDifferences));
        Assert.Equal("Value edited in cell B3", difference.Text);
        var change = Assert.IsType<ValueEdit>(Assert.Single(difference.Changes));
        Assert.Equal("Data!B3", change.Location);
        // Fill writes the ints 2 and 5, yet the change holds them as the doubles 2.0 and 5.0.
        Assert.Equal((2.0, 5.0), (change.Value1, change.Value2));
        Assert.Equal(["Data", "B3"], difference.LinkToExcel2);
    }

    [Fact]
    public void FormulaEditIsFoundAtItsCell()
    {
        var result = Compare(
            Sheet(["Qty", 2], ["Price", 3], ["Total", "=B1*B2"]),
            Sheet(["Qty", 2], ["Price", 3], ["Total", "=B1+B2"]));

        var difference = Assert.IsType<SingleCellEdited>(Assert.Single(result.AllDifferences));
        Assert.Equal("Formula edited in cell B3", difference.Text);
        var change = Assert.IsType<FormulaEdit>(Assert.Single(difference.Changes));
        Assert.Equal(("=B1*B2", "=B1+B2"), (change.Value1, change.Value2));
        Assert.False(change.RefErrorIntroduced);
    }

    [Fact]
    public void NeighbouringDeletesGroupIntoOneRange()
    {
        // Fill leaves null cells empty, so Note is cleared in rows 2 and 3 while C4 keeps z,
        // giving the single range C2:C3.
        var result = Compare(
            Sheet(["Name", "Qty", "Note"], ["a", 1, "x"], ["b", 2, "y"], ["c", 3, "z"]),
            Sheet(["Name", "Qty", "Note"], ["a", 1, null], ["b", 2, null], ["c", 3, "z"]));

        var difference = Assert.IsType<CellRangeDeleted>(Assert.Single(result.AllDifferences));
        Assert.Equal("Values deleted in cells C2:C3", difference.Text);
        Assert.All(difference.Changes, change => Assert.IsType<ValueDelete>(change));
        // The deleted cells get no link into the second file, and the one difference still counts
        // as two changes, one per cell.
        Assert.Null(difference.LinkToExcel2);
        Assert.Equal(2, result.TotalChanges);
    }
}
