/*
 * Checks Power Query step matching and VBA line diffs. Each test writes a minimal one-sheet
 * workbook and adds a query section or a VBA project through TestWorkbookMaker. It then compares
 * the pair and inspects the resulting differences and their changes.
 */
using BellaTro.Compare.Model.Changes.Query;
using BellaTro.Compare.Model.Changes.Vba;
using BellaTro.Compare.Model.Differences.Query;
using BellaTro.Compare.Model.Differences.Vba;
using Xunit;
using static BellaTroCompareEngine.Tests.TestWorkbooks;

namespace BellaTroCompareEngine.Tests;

public class QueryAndVbaTests
{
    /// <summary>
    /// Builds a one-query section whose typed step has the given name, used both where it is
    /// defined and in the filter step that reads from it; {{{{ in the interpolated text yields {{
    /// in the query.
    /// </summary>
    private static string Query(string typedStep) =>
        "section Section1;\r\n\r\nshared Query1 = let\r\n" +
        "    Source = Excel.CurrentWorkbook(){[Name=\"Table1\"]}[Content],\r\n" +
        $"    {typedStep} = Table.TransformColumnTypes(Source,{{{{\"Name\", type text}}, {{\"Age\", Int64.Type}}}}),\r\n" +
        $"    #\"Filtered Rows\" = Table.SelectRows({typedStep}, each [Age] > 30)\r\n" +
        "in\r\n    #\"Filtered Rows\";\r\n";

    [Fact]
    public void RenamedStepIsOneEditAndItsReferencesFollow()
    {
        var file1 = Write(Sheet(["a"]));
        TestWorkbookMaker.AddPowerQuery(file1, Query("#\"Changed Type\""));
        var file2 = Write(Sheet(["a"]));
        TestWorkbookMaker.AddPowerQuery(file2, Query("Typed"));

        var result = Compare(file1, file2);

        var difference = Assert.IsType<QueryItemsEdited>(Assert.Single(result.AllDifferences));
        Assert.Equal("1 step edited", difference.Text);
        Assert.Equal(["Query1"], difference.LinkToExcel2);
        var edit = Assert.IsType<QueryItemEdit>(Assert.Single(difference.Changes));
        // Step names are reported without the #"..." quoting that the first file's query text
        // uses.
        Assert.Equal(("Changed Type", "Typed"), (edit.Step1, edit.Step2));
    }

    [Fact]
    public void TwoStepsMatchingOneRenamedStepAreAnEditAndADelete()
    {
        const string head = "section Section1;\r\n\r\nshared Query1 = let\r\n    Source = Excel.CurrentWorkbook(){[Name=\"Table1\"]}[Content],\r\n";
        var file1 = Write(Sheet(["a"]));
        // Over 30 and Over 31 both filter Source, but only Over 30 has the same body as Adults in
        // the second file, so it becomes the renamed edit and Over 31 the delete.
        TestWorkbookMaker.AddPowerQuery(file1, head +
            "    #\"Over 30\" = Table.SelectRows(Source, each [Age] > 30),\r\n" +
            "    #\"Over 31\" = Table.SelectRows(Source, each [Age] > 31)\r\nin\r\n    #\"Over 31\";\r\n");
        var file2 = Write(Sheet(["a"]));
        TestWorkbookMaker.AddPowerQuery(file2, head +
            "    Adults = Table.SelectRows(Source, each [Age] > 30)\r\nin\r\n    Adults;\r\n");

        var changes = Compare(file1, file2).AllDifferences.SelectMany(d => d.Changes).ToList();

        var edit = Assert.IsType<QueryItemEdit>(Assert.Single(changes, c => c is QueryItemEdit));
        Assert.Equal(("Over 30", "Adults"), (edit.Step1, edit.Step2));
        Assert.Equal("Over 31", Assert.IsType<QueryItemDelete>(Assert.Single(changes, c => c is QueryItemDelete)).Step1);
    }

    [Fact]
    public void EditedVbaLineIsFoundAtItsLine()
    {
        var file1 = Write(Sheet(["a"]));
        TestWorkbookMaker.AddVbaProject(file1, ("Module1", "Module", "Sub Hello()\r\n    MsgBox \"Hi\"\r\nEnd Sub\r\n"));
        var file2 = Write(Sheet(["a"]));
        TestWorkbookMaker.AddVbaProject(file2, ("Module1", "Module", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n"));

        var result = Compare(file1, file2);

        var difference = Assert.IsType<VbaCodeLinesEdited>(Assert.Single(result.AllDifferences));
        Assert.Equal("VBA code edited at line 2", difference.Text);
        // The first-file link names the module and gives the line number as text.
        Assert.Equal(["Module1", "2"], difference.LinkToExcel1);
        var edit = Assert.IsType<VbaCodeLineEdit>(Assert.Single(difference.Changes));
        Assert.Equal(("    MsgBox \"Hi\"", "    MsgBox \"Hello\""), (edit.Value1, edit.Value2));
    }
}
