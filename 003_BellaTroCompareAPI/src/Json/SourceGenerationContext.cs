namespace BellaTro.Compare.API.Json;

using System.Text.Json.Serialization;
using BellaTro.Compare.API.Models;

[JsonSerializable(typeof(InitializeResponse))]
[JsonSerializable(typeof(CompareResponse))]
[JsonSerializable(typeof(ExportRequest))]
[JsonSerializable(typeof(ExportResponse))]
[JsonSerializable(typeof(AiExportRequest))]
[JsonSerializable(typeof(AiExportResponse))]
public partial class SourceGenerationContext : JsonSerializerContext
{
}
