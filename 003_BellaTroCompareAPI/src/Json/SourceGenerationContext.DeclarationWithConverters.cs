using TimeSpan = System.TimeSpan;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;
using BellaTro.Compare.Model.DTO;

namespace BellaTro.Compare.API.Json
{
    /// <summary>
    /// Source generation context for the API controller class. Makes it possible to use the API using native AOT.
    /// </summary>
    [JsonSerializable(typeof(InitializeResponse))]
    [JsonSerializable(typeof(CompareResponse))]
    [JsonSerializable(typeof(ExportRequest))]
    [JsonSerializable(typeof(ExportResponse))]
    [JsonSerializable(typeof(AiExportRequest))]
    [JsonSerializable(typeof(AiExportResponse))]
    public partial class SourceGenerationContext : JsonSerializerContext
    {
    }
}
