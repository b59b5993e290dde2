using BellaTro.Compare.API.Models;
using System.Text.Json.Serialization;

namespace BellaTro.Compare.API.Json;

[JsonSerializable(typeof(InitializeResponse))]
[JsonSerializable(typeof(CompareResponse))]
[JsonSerializable(typeof(ExportRequest))]
[JsonSerializable(typeof(ExportResponse))]
[JsonSerializable(typeof(AiExportRequest))]
[JsonSerializable(typeof(AiExportResponse))]
public partial class SourceGenerationContext : JsonSerializerContext
{
}
