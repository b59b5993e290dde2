using BellaTro.Compare.API.Models;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace BellaTro.Compare.API.Json
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.InitializeResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.CompareResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.ExportRequest))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.ExportResponse))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.AiExportRequest))]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::BellaTro.Compare.API.Models.AiExportResponse))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "8.0.14.42015")]
    public partial class SourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStatus>? _QueryStatus;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.VbaModuleStatus>? _VbaModuleStatus;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetStatus>? _WorksheetStatus;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.Changes.ChangeAction>? _ChangeAction;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.Changes.ExcelChange>? _ExcelChange;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.ComparisonMode>? _ComparisonMode;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.Differences.DisplayType>? _DisplayType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.DTO.QueryType>? _QueryType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.DTO.VbaModuleType>? _VbaModuleType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Nullable<global::System.DateTime>>? _NullableDateTime;

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Create_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out JsonTypeInfo<bool> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<bool>(options, JsonMetadataServices.BooleanConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.AiExportRequest> Create_AiExportRequest(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.AiExportRequest>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.AiExportRequest> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::BellaTro.Compare.API.Models.AiExportRequest>
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.AiExportRequest(),
                    PropertyMetadataInitializer = _ => AiExportRequestPropInit(options),
                    SerializeHandler = AiExportRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] AiExportRequestPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.AiExportRequest),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.AiExportRequest)obj).Prompt,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.AiExportRequest)obj).Prompt = value!,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Prompt",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            return properties;
        }

        private void AiExportRequestSerializeHandler(Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.AiExportRequest? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Prompt, value.Prompt);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.AiExportResponse> Create_AiExportResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.AiExportResponse>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.AiExportResponse> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::BellaTro.Compare.API.Models.AiExportResponse>
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.AiExportResponse(),
                    PropertyMetadataInitializer = _ => AiExportResponsePropInit(options),
                    SerializeHandler = AiExportResponseSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] AiExportResponsePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[2];

            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.AiExportResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.AiExportResponse)obj).ExportPath,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.AiExportResponse)obj).ExportPath = value!,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExportPath",
                JsonPropertyName = null
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.AiExportResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.AiExportResponse)obj).PromptPath,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.AiExportResponse)obj).PromptPath = value!,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PromptPath",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            return properties;
        }

        private void AiExportResponseSerializeHandler(Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.AiExportResponse? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_ExportPath, value.ExportPath);
            writer.WriteString(PropName_PromptPath, value.PromptPath);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.CompareResponse> Create_CompareResponse(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.CompareResponse>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.CompareResponse> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::BellaTro.Compare.API.Models.CompareResponse>
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.CompareResponse(),
                    PropertyMetadataInitializer = _ => CompareResponsePropInit(options),
                    SerializeHandler = CompareResponseSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
