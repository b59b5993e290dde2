/*
 * Handles a POST that writes a cached comparison result to an Excel file at a path the caller
 * chooses, then returns that path. An empty id or empty destination gives 400, and an id not in
 * the ResultCache gives 500 with a refresh hint. Any error while generating or saving is returned
 * as its message with status 500.
 */
using Microsoft.AspNetCore.Mvc;
using BellaTro.Compare.API.Export;
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;

namespace BellaTro.Compare.API.Endpoints;

/// <summary>
/// Creates a compare export file to the request file/folder path. Excel only file type is supported currently.
/// </summary>
public class ExportEndpoint
{
    public static void Create(WebApplication app) =>
        app.MapPost("/api/compare/{id}/export", Export);
    
    public static IResult Export(
        Guid id, [FromBody] ExportRequest exportRequest, 
        ILogger<ExportEndpoint> logger, ResultCache cache)
    {
        if (id == Guid.Empty)
        {
            logger.LogWarning("No comparison result given.");
            return Results.BadRequest("No comparison result given.");
        }
        if(string.IsNullOrEmpty(exportRequest.Destination))
        {
            logger.LogWarning("No destination file selected for export.");
            return Results.BadRequest("No destination file selected for export.");
        }
        if (!cache.GetResult(id, out var result))
        {
            logger.LogWarning("Comparison result not found.");
            return Results.Text("Comparison result not found. Please refresh the comparison.", statusCode: 500);
        }
        
        logger.LogInformation("Generating export of comparision result '{Guid}'", result.Guid);
        try
        {
            // Generate runs before Save so the workbook is fully built before it is written to the
            // destination exactly as given.
            var builder = new ExcelExportGenerator(result);
            builder.Generate();
            builder.Save(exportRequest.Destination);

            // The returned Path echoes the request's Destination unchanged.
            var response = new ExportResponse
            {
                Message = "Export successful",
                Path = exportRequest.Destination
            };
                
            logger.LogInformation("Export successful. File saved: {Destination}", exportRequest.Destination);
            return Results.Ok(response);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Export failed.");
            return Results.Text(ex.Message, statusCode: 500);
        }
    }
}
