/*
 * Handles a POST that writes a cached comparison result to an Excel export, saves the request's
 * prompt as a Markdown file next to it, and returns both paths. Input checks run before any disk
 * work: an empty id or blank prompt gives 400, and an id not in the ResultCache gives 500 with a
 * refresh hint. CreateTempFolder first wipes earlier subfolders of a fixed temp directory and then
 * makes a new GUID-named one, so files from previous calls are removed unless a folder is locked.
 */
using System.Text;
using Microsoft.AspNetCore.Mvc;
using BellaTro.Compare.API.Export;
using BellaTro.Compare.API.Helpers;
using BellaTro.Compare.API.Models;

namespace BellaTro.Compare.API.Endpoints;

/// <summary>
/// Creates an export based on the AI prompt and returns the file paths of the generated files.
/// </summary>
public class AiExportEndpoint
{
    public static void Create(WebApplication app) =>
        app.MapPost("/api/compare/{id}/ai-export", CreateAiExport);
    
    public static IResult CreateAiExport(
        Guid id, [FromBody] AiExportRequest aiExportRequest, 
        ILogger<AiExportEndpoint> logger, ResultCache cache)
    {
        if (id == Guid.Empty)
        {
            logger.LogWarning("No comparison result given.");
            return Results.BadRequest("No comparison result given.");
        }
        if (string.IsNullOrWhiteSpace(aiExportRequest.Prompt))
        {
            logger.LogWarning("No prompt given.");
            return Results.BadRequest("No prompt given.");
        }
        if (!cache.GetResult(id, out var result))
        {
            logger.LogWarning("Comparison result not found.");
            return Results.Text("Comparison result not found. Please refresh the comparison.", statusCode: 500);
        }

        logger.LogInformation("Creating AI prompt for comparison result '{Guid}'", result.Guid);
        try
        {
            var folder = CreateTempFolder();
            // Names the export after the second workbook, so "Budget.xlsx" yields "Budget -
            // Compare Export.xlsx" in the new folder.
            var file = Path.GetFileNameWithoutExtension(result.Workbook2.FileName);
            
            var response = new AiExportResponse
            {
                ExportPath = Path.Combine(folder, file + " - Compare Export.xlsx"),
                PromptPath = Path.Combine(folder, "Instructions.md")
            };
            
            var builder = new ExcelExportGenerator(result);
            builder.Generate();
            builder.Save(response.ExportPath);
            
            // Writes the prompt as UTF-8 without a byte-order mark.
            File.WriteAllText(response.PromptPath, aiExportRequest.Prompt, new UTF8Encoding(false));
                
            logger.LogInformation("Prompt created. Files saved: {PromptPath}", response.PromptPath);
            return Results.Ok(response);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Creating prompt failed.");
            return Results.Text(ex.Message, statusCode: 500);
        }
    }

    private static string CreateTempFolder()
    {
        var basePath = Path.Combine(Path.GetTempPath(), "BellaTro Compare");
        var folder = Path.Combine(basePath, Guid.NewGuid().ToString());
        
        // Cleanup runs before the new folder exists, so the folder created on the next line is
        // never among those deleted.
        RemoveEarlierFolders(basePath);
        Directory.CreateDirectory(folder);
        
        return folder;
    }

    private static void RemoveEarlierFolders(string basePath)
    {
        if(!Directory.Exists(basePath))
            return;
        
        foreach(var folder in Directory.GetDirectories(basePath))
        {
            try
            {
                // Deletes recursively, including the files inside; any failure leaves that folder
                // in place for a later call.
                Directory.Delete(folder, true);
            }
            catch(Exception) {} // Locked folders stay, we will try to remove them next time
        }
    }
}
