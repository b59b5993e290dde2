/*
 * Runs a comparison of two workbook files named in the query string and caches the outcome for the
 * export endpoints. Checks go in order: licensing setup (500), missing file paths (400), unknown
 * mode (400), then license validity (403). Both files load in parallel, then ExcelComparator
 * compares them under a token that fires on client abort or on the configured timeout, and
 * CompareResponseGenerator builds the response whose Guid keys the cache entry. Failures map to
 * 499 for cancellation and to 500 otherwise, with the exception message as plain text.
 */
using Aspose.Cells;
using Microsoft.Extensions.Primitives;
using BellaTro.Compare.API.Response;
using BellaTro.Compare.Engine;
using BellaTro.Compare.Engine.IO;
using BellaTro.Compare.Model;
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;
using BellaTro.Tools.Licensing;

namespace BellaTro.Compare.API.Endpoints;

/// <summary>
/// Starts and executes a comparison.
/// </summary>
public class CompareEndpoint
{
    public static void Create(WebApplication app) =>
        app.MapGet("/api/compare", Compare);

    public static IResult Compare(
        string file1, string file2, string? mode, 
        ILogger<CompareEndpoint> logger, LicenseHelper licenseHelper,
        IConfiguration configuration, ResultCache cache,
        CancellationToken cancellationToken)
    {
        if (!licenseHelper.IsValid(out var licenseException))
        {
            logger.LogWarning(licenseException, "Error initializing licensing.");
            return Results.Text(licenseException.Message, statusCode: 500);
        }
        if (string.IsNullOrEmpty(file1) || string.IsNullOrEmpty(file2))
        {
            logger.LogWarning("No files selected for comparison.");
            return Results.BadRequest("No files selected for comparison.");
        }
        ComparisonMode comparisonMode;
        // A missing mode falls back to the enum's default value; a given one is parsed
        // case-insensitively, so any casing of a member name matches.
        if(mode == null) {
            comparisonMode = default;
        }
        else {
            if(!Enum.TryParse(mode, true, out comparisonMode)) {
                logger.LogWarning("Invalid comparison mode: {Mode}", mode);
                return Results.BadRequest("Invalid comparison mode.");
            }
        }
        if (!licenseHelper.ValidateLicense(out var licenseMessage))
        {
            logger.LogWarning("Invalid license. {LicenseMessage}", licenseMessage);
            return Results.Text(licenseMessage, statusCode: 403);
        }
        // Read as whole minutes from configuration; for example, 5 gives a five-minute budget that
        // covers both loading and comparing.
        var timeoutMinutes = configuration.GetValue<int>("Analysis:TimeoutMinutes");
        var timeoutSource = new CancellationTokenSource(TimeSpan.FromMinutes(timeoutMinutes));
        
        try
        {
            // Linking makes one token that is cancelled when either the request is aborted or the
            // timeout elapses.
            var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutSource.Token);
                
            logger.LogInformation("Start new comparison in {ComparisonMode} mode.", comparisonMode);
            logger.LogInformation("> File 1: {File1}", file1);
            logger.LogInformation("> File 2: {File2}", file2);

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // Each lambda assigns one of these, and Parallel.Invoke returns only after both
                // actions have run, so neither workbook is read before it is set.
                Workbook workbook1 = null!, workbook2 = null!;
                Parallel.Invoke(
                    new ParallelOptions{ CancellationToken = linkedTokenSource.Token },
                    () =>
                    {
                        logger.LogDebug("Reading file '{FileName1}'..", Path.GetFileName(file1));
                        workbook1 = ExcelReader.LoadFile(file1);
                        logger.LogDebug("Reading file '{FileName1}' finished.", Path.GetFileName(file1));
                    },
                    () =>
                    {
                        logger.LogDebug("Reading file '{FileName2}'..", Path.GetFileName(file2));
                        workbook2 = ExcelReader.LoadFile(file2);
                        logger.LogDebug("Reading file '{FileName2}' finished.", Path.GetFileName(file2));
                    }
                );
                var engine = new ExcelComparator(logger);
                var result = engine.Compare(workbook1, workbook2, comparisonMode, linkedTokenSource.Token);
                
                var responseGenerator = new CompareResponseGenerator(workbook1, workbook2, result);
                var response = responseGenerator.GetResponse();
                
                // Store the comparison result in the cache
                cache.SetResult(new CompareCacheEntry()
                {
                    Guid = response.Guid,
                    Result = result,
                    Workbook1 = response.Workbook1,
                    Workbook2 = response.Workbook2
                });

                logger.LogInformation("Comparision finished. Took {ElapsedSeconds} seconds.", stopwatch.Elapsed.ToString(@"s\.fff"));
                logger.LogInformation("Comparision result: {TotalDifferences} differences, {TotalChanges} changes. Result: {Guid}",
                    result.TotalDifferences, result.TotalChanges, response.Guid);
                return Results.Ok(response);
            }
            catch (OperationCanceledException cex)
            {
                logger.LogWarning(cex, "Comparision cancelled.");
                return Results.Text(cex.Message, statusCode: 499);
            }
            catch (AggregateException aex)
            {
                logger.LogError(aex, "Comparision failed.");
                return Results.Text(aex.InnerExceptions.First().Message, statusCode: 500);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Comparision failed.");
                return Results.Text(ex.Message, statusCode: 500);
            }
        }
        finally
        {
            // Disposes the timeout source on every path out of the outer try, including the
            // returns from the inner try and its catch blocks.
            timeoutSource?.Dispose();
        }
    }
}
