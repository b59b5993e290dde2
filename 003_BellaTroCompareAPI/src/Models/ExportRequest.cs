/*
 * Request with an optional export destination and response carrying an optional message and the
 * export path.
 */
namespace BellaTro.Compare.API.Models;

public class ExportRequest
{
    public string? Destination { get; set; }
}

public class ExportResponse
{
    public string? Message { get; set; }
    public string Path { get; set; } = null!;
}
