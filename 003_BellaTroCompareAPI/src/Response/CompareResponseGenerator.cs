/*
 * Assembles the full comparison response from two loaded workbooks and their `ComparisonResult`.
 * The constructor only stores its inputs. `GetResponse` does all the work on each call: it copies
 * the change and difference lists and totals from the result, then calls a chain of extractors.
 * Those extractors produce workbook metadata, side-by-side worksheet, query and VBA module
 * details, and their structure views. In each pair from an extractor, `Item1` belongs to the first
 * workbook and `Item2` to the second.
 */
using Aspose.Cells;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model;

namespace BellaTro.Compare.API.Response;

public class CompareResponseGenerator
{
    private readonly Workbook _file1;
    private readonly Workbook _file2;
    private readonly ComparisonResult _result;

    public CompareResponseGenerator(Workbook file1, Workbook file2, ComparisonResult result)
    {
        _file1 = file1;
        _file2 = file2;
        _result = result;
    }

    public CompareResponse GetResponse()
    {
        // A fresh GUID is generated per call, so two calls on one instance return responses with
        // different identifiers.
        var response = new CompareResponse
        {
            Guid = Guid.NewGuid(),
            ComparisonMode = _result.ComparisonMode
        };

        response.Changes = _result.AllChanges;
        response.Differences = _result.AllDifferences;

        // The collections and the difference and change statistics are all derived from the result
        // alone, not from the workbooks.
        var resultExtractor = new ComparisonResultExtractor(_result);
        response.Collections = resultExtractor.GetCollections();
        response.DifferenceStatistics = resultExtractor.GetDifferenceStatistics();
        response.ChangeStatistics = resultExtractor.GetChangeStatistics();
        response.TotalChanges = _result.TotalChanges;
        response.TotalDifferences = _result.TotalDifferences;

        response.Workbook1 = new WorkbookDetailsExtractor(_file1).GetDetails();
        response.Workbook2 = new WorkbookDetailsExtractor(_file2).GetDetails();

        // A single extractor supplies both the per-workbook worksheet lists and the combined
        // structure, so they come from the same inputs.
        var worksheetExtractor = new WorksheetDetailsExtractor(_file1, _file2, _result);
        var worksheetDetails = worksheetExtractor.GetDetails();
        response.Worksheets1 = worksheetDetails.Item1;
        response.Worksheets2 = worksheetDetails.Item2;
        response.WorkbookStructure = worksheetExtractor.GetWorkbookStructure();

        var queryExtractor = new QueryDetailsExtractor(_file1, _file2, _result);
        var queryDetails = queryExtractor.GetDetails();
        response.Queries1 = queryDetails.Item1;
        response.Queries2 = queryDetails.Item2;
        response.QueryStructure = queryExtractor.GetQueryStructure();

        // VBA module details are built from the comparison result only, unlike the worksheet and
        // query extractors, which also receive both workbooks.
        var vbaModuleExtractor = new VbaModuleDetailsExtractor(_result);
        var vbaModuleDetails = vbaModuleExtractor.GetDetails();
        response.VbaModules1 = vbaModuleDetails.Item1;
        response.VbaModules2 = vbaModuleDetails.Item2;
        response.VbaModuleStructure = vbaModuleExtractor.GetVbaModuleStructure();

        return response;
    }
}
