/*
 * Integration tests for the comparison API. Each test gets its own temp folder holding two small
 * workbooks that differ in one cell and one sheet. Route tests send HTTP requests through the
 * program hosted by WebApplicationFactory, where the licence is reported invalid. Tests of the
 * work behind that licence check build a comparison directly with ExcelReader, ExcelComparator and
 * CompareResponseGenerator. They then put the result in the program's own ResultCache and call the
 * endpoint methods with the same arguments the routes would pass.
 */
using System.Net;
using System.Text.Json;
using Aspose.Cells;
using BellaTro.Compare.API;
using BellaTro.Compare.API.Endpoints;
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.API.Response;
using BellaTro.Compare.Engine;
using BellaTro.Compare.Engine.IO;
using BellaTro.Compare.Model.DTO;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using BellaTroCompareEngine.Tests;
using Xunit;

namespace BellaTroCompareAPI.Tests;

/// <summary>
/// The routes through the real program, and the work behind the licence check called directly as
/// the endpoints call it. Two workbooks are written for the tests: the second one edits Data!B2 and
/// adds the sheet Extra.
/// </summary>
public class ApiTests : IClassFixture<WebApplicationFactory<Program>>, IDisposable
{
    /// <summary>
    /// Shared by every test in the class through IClassFixture, so the hosted program and its
    /// services, including ResultCache, are built once.
    /// </summary>
    private readonly WebApplicationFactory<Program> _factory;
    /// <summary>
    /// xUnit creates a new instance for each test, so the new Guid gives every test a separate
    /// folder. Tests therefore never see each other's workbooks or reports.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "BellaTroCompareAPI.Tests", Guid.NewGuid().ToString());
    private readonly string _file1;
    private readonly string _file2;

    /// <summary>
    /// Writes both workbooks before any test runs. They differ only in Data!B2 (10 against 15) and
    /// in the Extra sheet that only the second has.
    /// </summary>
    public ApiTests(WebApplicationFactory<Program> factory)
    {
        _factory = factory;
        Directory.CreateDirectory(_folder);
        _file1 = WriteWorkbook("Version1.xlsx", 10, false);
        _file2 = WriteWorkbook("Version2.xlsx", 15, true);
    }

    /// <summary>
    /// Removes the folder recursively, including reports written by the export tests.
    /// </summary>
    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>
    /// Row 1 holds headers and rows 2 and 3 hold items. B3 is 20 in both files, so it must produce
    /// no change. Only the amount in B2 and the optional Extra sheet vary.
    /// </summary>
    private string WriteWorkbook(string name, int amount, bool extraSheet)
    {
        var path = Path.Combine(_folder, name);
        using var workbook = new XLWorkbook();
        var sheet = workbook.AddWorksheet("Data");
        sheet.Cell("A1").Value = "Item";
        sheet.Cell("B1").Value = "Amount";
        sheet.Cell("A2").Value = "Apples";
        sheet.Cell("B2").Value = amount;
        sheet.Cell("A3").Value = "Pears";
        sheet.Cell("B3").Value = 20;
        if (extraSheet)
            workbook.AddWorksheet("Extra").Cell("A1").Value = "New";
        workbook.SaveAs(path);
        return path;
    }

    /// <summary>
    /// Follows the same steps as a comparison request. The cache entry copies the Guid and workbook
    /// summaries from the response, so looking up entry.Guid finds this result.
    /// </summary>
    private (CompareResponse Response, CompareCacheEntry Entry) CompareFiles()
    {
        var workbook1 = ExcelReader.LoadFile(_file1);
        var workbook2 = ExcelReader.LoadFile(_file2);
        var result = new ExcelComparator(NullLogger.Instance).Compare(workbook1, workbook2);
        var response = new CompareResponseGenerator(workbook1, workbook2, result).GetResponse();
        return (response, new CompareCacheEntry { Guid = response.Guid, Result = result, Workbook1 = response.Workbook1, Workbook2 = response.Workbook2 });
    }

    /// <summary>
    /// Sends the body as UTF-8 application/json so the endpoint binds it as its request model.
    /// </summary>
    private static StringContent Json(string body) => new StringContent(body, System.Text.Encoding.UTF8, "application/json");

    [Fact]
    public async Task Initialize_ReportsTheLicenceInvalid()
    {
        // Initialization still answers 200 when the licence fails. The failure shows only in
        // licenseValid and licenseMessage.
        var response = await _factory.CreateClient().GetAsync("/api/initialize");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.False(json.GetProperty("licenseValid").GetBoolean());
        Assert.NotEmpty(json.GetProperty("licenseMessage").GetString()!);
    }

    [Fact]
    public async Task Compare_NeedsFilesAndAValidLicence()
    {
        var client = _factory.CreateClient();

        // A call without file1 and file2 gets 400. With both files it gets 403, because the
        // licence check refuses the comparison.
        var withoutFiles = await client.GetAsync("/api/compare");
        var withFiles = await client.GetAsync($"/api/compare?file1={Uri.EscapeDataString(_file1)}&file2={Uri.EscapeDataString(_file2)}");

        Assert.Equal(HttpStatusCode.BadRequest, withoutFiles.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, withFiles.StatusCode);
    }

    [Fact]
    public async Task Routes_RefuseAnUnknownModeAndAMissingDestinationOrPrompt()
    {
        var client = _factory.CreateClient();

        // This sends the same files that get 403 elsewhere, yet the answer is 400. So the mode is
        // checked before the licence.
        var unknownMode = await client.GetAsync($"/api/compare?file1={Uri.EscapeDataString(_file1)}&file2={Uri.EscapeDataString(_file2)}&mode=fast");
        // The id is new and unknown, yet the answer is 400 rather than the 500 of a missing
        // result. So a missing destination, or a prompt of only whitespace, is refused before the
        // cache lookup.
        var noDestination = await client.PostAsync($"/api/compare/{Guid.NewGuid()}/export", Json("{}"));
        var noPrompt = await client.PostAsync($"/api/compare/{Guid.NewGuid()}/ai-export", Json("{\"prompt\":\" \"}"));

        Assert.Equal((HttpStatusCode.BadRequest, "\"Invalid comparison mode.\""), (unknownMode.StatusCode, await unknownMode.Content.ReadAsStringAsync()));
        Assert.Equal(HttpStatusCode.BadRequest, noDestination.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, noPrompt.StatusCode);
    }

    [Theory]
    [InlineData("export", "{\"destination\":\"report.xlsx\"}")]
    [InlineData("ai-export", "{\"prompt\":\"Explain the changes.\"}")]
    public async Task Exports_AnswerForAnUnknownId(string route, string body)
    {
        // When the request body is valid but the id was never cached, both export routes fail with
        // 500 and name the missing comparison result.
        var response = await _factory.CreateClient().PostAsync($"/api/compare/{Guid.NewGuid()}/{route}", Json(body));

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("Comparison result not found", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public void CompareResponse_SerializesTheChangesThroughTheProgramOptions()
    {
        var (response, entry) = CompareFiles();
        // Uses the program's registered JSON options so the test checks the names and enum strings
        // clients actually receive. Examples are camelCase properties and the change type
        // "value-edit".
        var options = _factory.Services.GetRequiredService<IOptions<JsonOptions>>().Value.SerializerOptions;

        var json = JsonDocument.Parse(JsonSerializer.Serialize(response, options)).RootElement;

        Assert.Equal(response.Guid, json.GetProperty("guid").GetGuid());
        Assert.Equal(entry.Result.TotalDifferences, json.GetProperty("totalDifferences").GetInt32());
        var edit = json.GetProperty("changes").EnumerateArray().Single(x => x.GetProperty("type").GetString() == "value-edit");
        Assert.Equal("Data", edit.GetProperty("worksheet").GetString());
        // Cell values are serialized as strings, so the number 10 appears as "10".
        Assert.Equal("10", edit.GetProperty("value1").GetString());
        Assert.Equal("15", edit.GetProperty("value2").GetString());
        var extra = json.GetProperty("worksheets2").EnumerateArray().Single(x => x.GetProperty("name").GetString() == "Extra");
        Assert.Equal("inserted", extra.GetProperty("status").GetString());
        // The single edit to B2 counts once on Data's content status and once in the per-sheet
        // difference statistics.
        Assert.Equal(1, json.GetProperty("worksheets1")[0].GetProperty("contentStatus").GetProperty("edits").GetInt32());
        Assert.Equal(1, json.GetProperty("differenceStatistics").GetProperty("data").GetProperty("edits").GetInt32());
    }

    /// <summary>
    /// The second workbook swaps the sheet order, and renames a query and a VBA module while editing a
    /// step and a line in them: the query and the module are edited, while a sheet that only moved
    /// keeps its status.
    /// </summary>
    [Fact]
    public void CompareResponse_MarksEditedQueriesAndModulesButNotMovedSheets()
    {
        // Builds one workbook: each sheet holds its own name in A1, then a Power Query formula and
        // a VBA module are added. The saved file is renamed to .xlsm and that new path is
        // returned. Query name, added number, module name and message text are the parts that
        // vary.
        string Write(string name, string[] sheets, string query, string module, int added, string message)
        {
            var path = Path.Combine(_folder, name + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                foreach (var sheet in sheets)
                    workbook.AddWorksheet(sheet).Cell("A1").Value = sheet;
                workbook.SaveAs(path);
            }
            TestWorkbookMaker.AddPowerQuery(path, $"section Section1;\r\n\r\nshared {query} = let\r\n    Source = 1,\r\n" +
                $"    #\"Added\" = Source + {added}\r\nin\r\n    #\"Added\";\r\n");
            TestWorkbookMaker.AddVbaProject(path, (module, "Module", $"Sub Hello()\r\n    MsgBox \"{message}\"\r\nEnd Sub\r\n"));
            File.Move(path, Path.ChangeExtension(path, ".xlsm"));
            return Path.ChangeExtension(path, ".xlsm");
        }
        // Both the query and the module are renamed between the versions, and their bodies also
        // change (1 becomes 2, "Hi" becomes "Hello"). They are still paired and marked Edited with
        // one edit rather than deleted and inserted.
        var workbook1 = ExcelReader.LoadFile(Write("Macros1", ["Data", "Other"], "Query1", "Module1", 1, "Hi"));
        var workbook2 = ExcelReader.LoadFile(Write("Macros2", ["Other", "Data"], "Query2", "Module2", 2, "Hello"));
        var result = new ExcelComparator(NullLogger.Instance).Compare(workbook1, workbook2);

        var response = new CompareResponseGenerator(workbook1, workbook2, result).GetResponse();

        var query = Assert.Single(response.Queries2);
        Assert.Equal((QueryStatus.Edited, 1, QueryType.Formula), (query.Status, query.ContentStatus.Edits, query.Type));
        var module = Assert.Single(response.VbaModules2);
        Assert.Equal((VbaModuleStatus.Edited, 1), (module.Status, module.ContentStatus.Edits));
        // Data and Other swap positions. Both stay NoChange, and the second workbook's sheets are
        // listed in their own order.
        Assert.All(response.Worksheets2, x => Assert.Equal(WorksheetStatus.NoChange, x.Status));
        Assert.Equal(["Other", "Data"], response.Worksheets2.Select(x => x.Name));
    }

    [Fact]
    public void Export_WritesAReportWithSummaryAndDetails()
    {
        var cache = _factory.Services.GetRequiredService<ResultCache>();
        var entry = CompareFiles().Entry;
        // The endpoint reads the result from the cache by Guid, so the entry is stored in the
        // program's cache first.
        cache.SetResult(entry);
        var destination = Path.Combine(_folder, "Report.xlsx");

        var result = ExportEndpoint.Export(entry.Guid, new ExportRequest { Destination = destination },
            NullLogger<ExportEndpoint>.Instance, cache);

        Assert.Equal(StatusCodes.Status200OK, Assert.IsAssignableFrom<IStatusCodeHttpResult>(result).StatusCode);
        var report = new Workbook(destination);
        var summary = report.Worksheets["Summary"];
        var details = report.Worksheets["Details"];
        // The Summary sheet is placed first.
        Assert.Equal(0, summary.Index);
        Assert.Equal("Version2.xlsx", summary.Cells[10, 3].Value);
        // Details has a header in row 0 and then one row per change. Its last data row index
        // therefore equals the number of changes.
        Assert.Equal(entry.Result.TotalChanges, details.Cells.MaxDataRow);
        // Workbook differences come first, so the edit of Data!B2 is the last change row.
        Assert.Equal(["Data", "B2", 10.0, 15.0], Enumerable.Range(4, 4).Select(c => details.Cells[3, c].Value));
    }

    [Fact]
    public void AiExport_WritesTheReportAndTheInstructions()
    {
        var cache = _factory.Services.GetRequiredService<ResultCache>();
        var entry = CompareFiles().Entry;
        cache.SetResult(entry);

        var result = AiExportEndpoint.CreateAiExport(entry.Guid, new AiExportRequest { Prompt = "Explain the changes." },
            NullLogger<AiExportEndpoint>.Instance, cache);

        // The AI export returns its paths in the result value.
        var response = Assert.IsType<AiExportResponse>(Assert.IsAssignableFrom<IValueHttpResult>(result).Value);
        // The report is named after the second workbook, without its extension, followed by " -
        // Compare Export".
        Assert.Equal("Version2 - Compare Export.xlsx", Path.GetFileName(response.ExportPath));
        Assert.True(new Workbook(response.ExportPath).Worksheets["Details"] != null);
        // The prompt file holds the prompt text exactly as sent.
        Assert.Equal("Explain the changes.", File.ReadAllText(response.PromptPath));
    }
}
