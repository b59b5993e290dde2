/*
 * Request and response bodies for an AI export: an optional prompt goes in, and two file paths
 * come back.
 */
namespace BellaTro.Compare.API.Models;

public class AiExportRequest
{
    public string? Prompt { get; set; }
}

public class AiExportResponse
{
    public string ExportPath { get; set; } = null!;
    public string PromptPath { get; set; } = null!;
}
