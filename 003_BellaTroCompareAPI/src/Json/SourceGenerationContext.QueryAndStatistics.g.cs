#nullable enable annotations

using BellaTro.Compare.API.Models;
using BellaTro.Compare.Model.DTO;

#pragma warning disable CS0612,CS0618,CS1591,CS8601,CS8602,CS8603,CS8604,CS8619,CS8620,CS8631,CS8769 // Unused variable, Obsolete, Missing XML comment, Possible null reference, Nullability of type argument, Nullability of reference types
namespace BellaTro.Compare.API.Json
{
    public partial class SourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryDetails> Create_QueryDetails(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Returns a converter-backed type info when the options carry a custom converter for
            // QueryDetails, so the metadata built below is skipped only in that case and the
            // converter takes over serialization.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.QueryDetails>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryDetails> jsonTypeInfo))
            {
                // Parameterless construction is used on read, then each property is assigned
                // through its setter; no constructor parameters are bound.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.QueryDetails> objectInfo = new()
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.QueryDetails(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => QueryDetailsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = QueryDetailsSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.QueryDetails>(options, objectInfo);
                // Null means the options-level number handling applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches so the type info reports this context as its source, including
            // when a custom converter supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Builds the property list used on the metadata path; slot order here matches the write
        /// order in QueryDetailsSerializeHandler.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] QueryDetailsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array length must equal the number of infoN entries below; adding a property
            // without growing it throws an index error.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[9];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Name,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Slug,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Slug = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Slug",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).ConnectionName,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).ConnectionName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ConnectionName",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.QueryStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Status,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Status = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.QueryContentStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).ContentStatus,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).ContentStatus = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ContentStatus",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // A null dictionary is accepted here and written as JSON null by the dictionary
            // handler.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, string>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).QueryItems,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).QueryItems = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "QueryItems",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Formula,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Formula = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Formula",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.Model.DTO.QueryType>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Type,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Type = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryDetails),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Group,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryDetails)obj).Group = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Group",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            return properties;
        }
        /// <summary>
        /// Fast-path writer: emits the nine properties in a fixed order with precomputed names,
        /// bypassing the property metadata and any naming policy applied at runtime.
        /// </summary>
        private void QueryDetailsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.QueryDetails? value)
        {
            // A null object becomes a JSON null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // WriteString writes a JSON null when the string is null, so null Name, Slug,
            // ConnectionName, Formula and Group appear as null values rather than being omitted.
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Slug, value.Slug);
            writer.WriteString(PropName_ConnectionName, value.ConnectionName);
            // The name is written first and the value separately because enum values go through
            // the serializer instead of a direct write call.
            writer.WritePropertyName(PropName_Status);
            // Uses the cached QueryStatus type info, so the enum converter chosen by the options
            // decides the value's format.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Status, QueryStatus);
            writer.WritePropertyName(PropName_ContentStatus);
            // ContentStatus is written by its own generated handler, which nests its object under
            // this property.
            QueryContentStatusSerializeHandler(writer, value.ContentStatus);
            writer.WritePropertyName(PropName_QueryItems);
            // Keys and values of QueryItems are written as JSON strings by the dictionary handler.
            DictionaryStringStringSerializeHandler(writer, value.QueryItems);
            writer.WriteString(PropName_Formula, value.Formula);
            writer.WritePropertyName(PropName_Type);
            // QueryType comes from the DTO namespace and is written through its own type info,
            // like Status.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Type, QueryType);
            writer.WriteString(PropName_Group, value.Group);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Resolved once through Options and cached in the backing field; later calls reuse the
        /// same instance.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStatus> QueryStatus => _QueryStatus ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStatus>)Options.GetTypeInfo(typeof(global::BellaTro.Compare.API.Models.QueryStatus));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStatus> Create_QueryStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.QueryStatus>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStatus> jsonTypeInfo))
            {
                // Enums are value types with no properties, so they get a value info wrapping the
                // enum converter taken from the options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::BellaTro.Compare.API.Models.QueryStatus>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::BellaTro.Compare.API.Models.QueryStatus>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Same pattern as Create_QueryDetails: a runtime custom converter wins, otherwise object
        /// metadata with a fast-path handler is built.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStructure> Create_QueryStructure(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.QueryStructure>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.QueryStructure> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.QueryStructure> objectInfo = new()
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.QueryStructure(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => QueryStructurePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = QueryStructureSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.QueryStructure>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] QueryStructurePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Three slots, matching InsertedQueries, DeletedQueries and MatchingQueries in that
            // order.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<string>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).InsertedQueries,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).InsertedQueries = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InsertedQueries",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<string>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).DeletedQueries,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).DeletedQueries = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DeletedQueries",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Each MatchingQuery element is handled by its own type metadata through the list
            // handler.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.MatchingQuery>?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.QueryStructure),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).MatchingQueries,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.QueryStructure)obj).MatchingQueries = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MatchingQueries",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            return properties;
        }
        /// <summary>
        /// Writes the three lists in the same order as the property array; a null list is written
        /// by its handler as JSON null.
        /// </summary>
        private void QueryStructureSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.QueryStructure? value)
        {
            // A null structure becomes JSON null, not an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_InsertedQueries);
            // Inserted and deleted lists share the string-list handler, so both produce arrays of
            // JSON strings.
            ListStringSerializeHandler(writer, value.InsertedQueries);
            writer.WritePropertyName(PropName_DeletedQueries);
            ListStringSerializeHandler(writer, value.DeletedQueries);
            writer.WritePropertyName(PropName_MatchingQueries);
            ListMatchingQuerySerializeHandler(writer, value.MatchingQueries);

            writer.WriteEndObject();
        }
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.Statistics> Create_Statistics(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Statistics follows the same custom-converter check; its property list and write
            // handler are supplied by StatisticsPropInit and StatisticsSerializeHandler.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.Statistics>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.Statistics> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.Statistics> objectInfo = new()
                {
                    ObjectCreator = () => new global::BellaTro.Compare.API.Models.Statistics(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StatisticsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = StatisticsSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.Statistics>(options, objectInfo);
                // Null leaves number formatting to the options, which matters for any numeric
                // statistics fields.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0612,CS0618,CS1591,CS8601,CS8602,CS8603,CS8604,CS8619,CS8620,CS8631,CS8769
