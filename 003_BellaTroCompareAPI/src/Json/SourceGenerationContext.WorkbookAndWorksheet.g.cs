#nullable enable
#pragma warning disable

namespace BellaTro.Compare.API.Json
{
    using global::BellaTro.Compare.API.Models;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class SourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void WorkbookDetailsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.WorkbookDetails? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_AutoCalculate, value.AutoCalculate);
            writer.WriteString(PropName_FileName, value.FileName);
            writer.WriteString(PropName_FileSize, value.FileSize);
            writer.WritePropertyName(PropName_LastModified);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LastModified, NullableDateTime);
            writer.WriteString(PropName_LastModifiedBy, value.LastModifiedBy);
            writer.WriteString(PropName_LastWriteTime, value.LastWriteTime);
            writer.WriteBoolean(PropName_Protected, value.Protected);
            writer.WriteNumber(PropName_WorksheetCount, value.WorksheetCount);
            writer.WriteEndObject();
        }

#nullable disable annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorkbookStructure'
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorkbookStructure> Create_WorkbookStructure(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.WorkbookStructure>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.WorkbookStructure> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.WorkbookStructure>
                {
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.WorkbookStructure(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WorkbookStructurePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = WorkbookStructureSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.WorkbookStructure>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
#nullable restore annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorkbookStructure'

#nullable disable annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorkbookStructure'
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] WorkbookStructurePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.String>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorkbookStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).InsertedWorksheets,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).InsertedWorksheets = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InsertedWorksheets",
                JsonPropertyName = null,
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::System.String>>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.String>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorkbookStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).DeletedWorksheets,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).DeletedWorksheets = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DeletedWorksheets",
                JsonPropertyName = null,
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::System.String>>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.MatchingWorksheet>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorkbookStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).MatchingWorksheets,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorkbookStructure)obj).MatchingWorksheets = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MatchingWorksheets",
                JsonPropertyName = null,
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.MatchingWorksheet>>(options, info2);
            return properties;
        }
#nullable restore annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorkbookStructure'

        private void WorkbookStructureSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.WorkbookStructure? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_InsertedWorksheets);
            ListStringSerializeHandler(writer, value.InsertedWorksheets);
            writer.WritePropertyName(PropName_DeletedWorksheets);
            ListStringSerializeHandler(writer, value.DeletedWorksheets);
            writer.WritePropertyName(PropName_MatchingWorksheets);
            ListMatchingWorksheetSerializeHandler(writer, value.MatchingWorksheets);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetContentStatus> Create_WorksheetContentStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.WorksheetContentStatus>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetContentStatus> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.WorksheetContentStatus>
                {
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.WorksheetContentStatus(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WorksheetContentStatusPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = WorksheetContentStatusSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.WorksheetContentStatus>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] WorksheetContentStatusPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Insertions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Insertions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Insertions",
                JsonPropertyName = null,
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Edits,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Edits = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Edits",
                JsonPropertyName = null,
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Deletions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetContentStatus)obj).Deletions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deletions",
                JsonPropertyName = null,
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);
            return properties;
        }
        private void WorksheetContentStatusSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.WorksheetContentStatus? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_Insertions, value.Insertions);
            writer.WriteNumber(PropName_Edits, value.Edits);
            writer.WriteNumber(PropName_Deletions, value.Deletions);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetDetails> Create_WorksheetDetails(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.WorksheetDetails>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetDetails> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.WorksheetDetails>
                {
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.WorksheetDetails(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WorksheetDetailsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = WorksheetDetailsSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.WorksheetDetails>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] WorksheetDetailsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Name,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Slug,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Slug = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Slug",
                JsonPropertyName = null,
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Int32>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Index,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Index = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Index",
                JsonPropertyName = null,
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Int32>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Hidden,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Hidden = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Hidden",
                JsonPropertyName = null,
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Boolean>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Protected,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Protected = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Protected",
                JsonPropertyName = null,
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Boolean>(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.WorksheetStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Status,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).Status = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = null,
            };

            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.WorksheetStatus>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.WorksheetContentStatus?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.WorksheetDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).ContentStatus,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.WorksheetDetails)obj).ContentStatus = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ContentStatus",
                JsonPropertyName = null,
            };

            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.WorksheetContentStatus?>(options, info6);
            return properties;
        }
        private void WorksheetDetailsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.WorksheetDetails? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Slug, value.Slug);
            writer.WriteNumber(PropName_Index, value.Index);
            writer.WriteBoolean(PropName_Hidden, value.Hidden);
            writer.WriteBoolean(PropName_Protected, value.Protected);
            writer.WritePropertyName(PropName_Status);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Status, WorksheetStatus);
            writer.WritePropertyName(PropName_ContentStatus);
            WorksheetContentStatusSerializeHandler(writer, value.ContentStatus);
            writer.WriteEndObject();
        }

#nullable disable annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorksheetStatus'
        /// <summary>
        /// Defines how to serialize and deserialize values of type 'global::BellaTro.Compare.API.Models.WorksheetStatus'.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetStatus> WorksheetStatus
        {
            get => _WorksheetStatus ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetStatus>)Options.GetTypeInfo(typeof(global::BellaTro.Compare.API.Models.WorksheetStatus));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetStatus> Create_WorksheetStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.WorksheetStatus>(options, out JsonTypeInfo<global::BellaTro.Compare.API.Models.WorksheetStatus> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::BellaTro.Compare.API.Models.WorksheetStatus>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::BellaTro.Compare.API.Models.WorksheetStatus>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
#nullable restore annotations // Unrecognized type 'BellaTro.Compare.API.Models.WorksheetStatus'

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.Changes.ChangeAction> ChangeAction
        {
            get => _ChangeAction ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.Model.Changes.ChangeAction>)Options.GetTypeInfo(typeof(global::BellaTro.Compare.Model.Changes.ChangeAction));
        }
    }
}
