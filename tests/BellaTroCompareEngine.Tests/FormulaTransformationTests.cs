/*
 * Checks that the first file's formulas are compared after their references are adjusted for
 * inserted and deleted rows. References that only moved are not edits, while references into a
 * deleted row show as #REF!.
 */
using BellaTro.Compare.Model.Changes.Cell;
using BellaTro.Compare.Model.Differences.Worksheet;
using Xunit;
using static BellaTroCompareEngine.Tests.TestWorkbooks;

namespace BellaTroCompareEngine.Tests;

public class FormulaTransformationTests
{
    [Fact]
    public void FormulasMovedByAnInsertedRowAreNotChanges()
    {
        // Inserting x at row 3 turns B2:B4 into B2:B5 and $B$3 into $B$4, which matches the second
        // file exactly.
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2], ["c", 3], ["Total", "=SUM(B2:B4)"], ["Twice b", "=$B$3*2"]),
            Sheet(["Name", "Qty"], ["a", 1], ["x", 9], ["b", 2], ["c", 3], ["Total", "=SUM(B2:B5)"], ["Twice b", "=$B$4*2"]));

        Assert.IsType<RowsInserted>(Assert.Single(result.AllDifferences));
        Assert.Empty(result.AllChanges.OfType<FormulaEdit>());
    }

    [Fact]
    public void ReferenceToADeletedRowBecomesRefError()
    {
        // Deleting row 3 moves Twice b from B6 to B5 and leaves its B3 pointing at the removed
        // row, so it becomes =#REF!*2 against the second file's =B3*2; the shifted Total matches.
        var result = Compare(
            Sheet(["Name", "Qty"], ["a", 1], ["b", 2], ["c", 3], ["Total", "=SUM(B2:B4)"], ["Twice b", "=B3*2"]),
            Sheet(["Name", "Qty"], ["a", 1], ["c", 3], ["Total", "=SUM(B2:B3)"], ["Twice b", "=B3*2"]));

        var edit = Assert.IsType<FormulaEdit>(Assert.Single(result.AllChanges.OfType<FormulaEdit>()));
        Assert.Equal("Data!B5", edit.Location);
        Assert.Equal("=#REF!*2", edit.TransformedFormula);
        Assert.True(edit.RefErrorIntroduced);
    }
}
