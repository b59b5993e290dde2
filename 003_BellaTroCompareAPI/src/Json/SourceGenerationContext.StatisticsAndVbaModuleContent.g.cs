#pragma warning disable

// This file is auto-generated. Do not modify it.
// Changes will be lost if this file is regenerated.

namespace BellaTro.Compare.API.Json
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Collections.Immutable;
    using global::System.Diagnostics;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Converters;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class SourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the metadata for the five Statistics properties, used by paths that read metadata
        /// rather than the fast-path handler. The array size of 5 must match the number of infoN
        /// blocks filled below. A larger array leaves null slots, and a smaller one throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StatisticsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            // JsonPropertyName is null, so the JSON name is derived from PropertyName under the
            // options' naming policy. The fast-path handler instead writes the fixed PropName_Data
            // constant, so the two stay equal only when no renaming policy applies.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.Statistics),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.Statistics)obj).Data,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.Statistics)obj).Data = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Data",
                JsonPropertyName = null
            };
            // The array index sets the property order used by the metadata path. It matches the
            // write order in StatisticsSerializeHandler, Data first through Query last.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.Statistics),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.Statistics)obj).Formula,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.Statistics)obj).Formula = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Formula",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.Statistics),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.Statistics)obj).Structure,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.Statistics)obj).Structure = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Structure",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.Statistics),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.Statistics)obj).Vba,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.Statistics)obj).Vba = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Vba",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.Statistics),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.Statistics)obj).Query,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.Statistics)obj).Query = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Query",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, info4);

            return properties;
        }

        /// <summary>
        /// Fast-path writer that bypasses the property metadata from StatisticsPropInit. The JSON
        /// names and order come only from the PropName_ constants and the call order here. Any
        /// rename or reorder must be made both here and in the PropInit arrays, or the two paths
        /// will produce different JSON.
        /// </summary>
        private void StatisticsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.Statistics value)
        {
            // A null Statistics is written as a JSON null literal rather than being skipped. This
            // keeps the writer valid when the value sits behind a property name that has already
            // been written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Each nested count is written right after its property name.
            // StatisticsCountSerializeHandler writes null for a missing count, so the output is
            // always a five-key object of Data, Formula, Structure, Vba and Query in that order.
            writer.WritePropertyName(PropName_Data);
            StatisticsCountSerializeHandler(writer, value.Data);
            writer.WritePropertyName(PropName_Formula);
            StatisticsCountSerializeHandler(writer, value.Formula);
            writer.WritePropertyName(PropName_Structure);
            StatisticsCountSerializeHandler(writer, value.Structure);
            writer.WritePropertyName(PropName_Vba);
            StatisticsCountSerializeHandler(writer, value.Vba);
            writer.WritePropertyName(PropName_Query);
            StatisticsCountSerializeHandler(writer, value.Query);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.StatisticsCount> Create_StatisticsCount(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Returns early when the options carry a runtime converter for StatisticsCount. That
            // converter's type info is used as is, so the generated object metadata, the fast-path
            // handler and the NumberHandling reset below are skipped. Only OriginatingResolver is
            // still stamped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.StatisticsCount>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.StatisticsCount> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.StatisticsCount>
                {
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.StatisticsCount(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StatisticsCountPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = StatisticsCountSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.StatisticsCount>(options, objectInfo);
                // Clears any number handling inherited from the options on the generated path.
                // This keeps the int counts written as bare numbers, matching the handler's
                // WriteNumber calls.
                jsonTypeInfo.NumberHandling = default;
            }

            // Stamped on both paths, including a type info that came from a runtime converter.
            // This records that the metadata came from this context, so the serializer can tell it
            // apart from metadata built by another resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Both StatisticsCount and VbaModuleContentStatus declare three int properties in the same
        /// order. Their metadata and handlers are kept in parallel, so a field added to one is not
        /// picked up by the other.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StatisticsCountPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Sized for exactly the three int counts: Insertions, Edits and Deletions.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.StatisticsCount),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Insertions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Insertions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Insertions",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.StatisticsCount),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Edits,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Edits = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Edits",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.StatisticsCount),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Deletions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.StatisticsCount)obj).Deletions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deletions",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            return properties;
        }

        private void StatisticsCountSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.StatisticsCount value)
        {
            // Mirrors the Statistics handler. A null count becomes a JSON null, so a category with
            // no counts shows as "Vba": null, not as an object of zeros.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // WriteNumber writes each int as a plain JSON number. NumberHandling is reset to
            // default for this type, so counts are never quoted as strings. For example, 3
            // insertions, 0 edits and 1 deletion give {"Insertions":3,"Edits":0,"Deletions":1}.
            writer.WriteNumber(PropName_Insertions, value.Insertions);
            writer.WriteNumber(PropName_Edits, value.Edits);
            writer.WriteNumber(PropName_Deletions, value.Deletions);
            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.VbaModuleContentStatus> Create_VbaModuleContentStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Same converter-first rule as for StatisticsCount. A runtime converter for
            // VbaModuleContentStatus replaces both the generated metadata and its serialize
            // handler.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.VbaModuleContentStatus>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.VbaModuleContentStatus> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.VbaModuleContentStatus>
                {
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.VbaModuleContentStatus(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => VbaModuleContentStatusPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = VbaModuleContentStatusSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.VbaModuleContentStatus>(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same layout as StatisticsCountPropInit, with its own DeclaringType. Getters and setters
        /// cast to VbaModuleContentStatus, so they must not be shared with StatisticsCount.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] VbaModuleContentStatusPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[3];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.VbaModuleContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Insertions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Insertions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Insertions",
                JsonPropertyName = null
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.VbaModuleContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Edits,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Edits = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Edits",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.VbaModuleContentStatus),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Deletions,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.VbaModuleContentStatus)obj).Deletions = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deletions",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            return properties;
        }

        /// <summary>
        /// Writes the per-module counts as an object with the same three keys as a category count.
        /// A null module status becomes a JSON null.
        /// </summary>
        private void VbaModuleContentStatusSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BellaTro.Compare.API.Models.VbaModuleContentStatus value)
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

        /// <summary>
        /// A runtime converter for VbaModuleDetails takes precedence here as well. Otherwise object
        /// metadata is built from VbaModuleDetailsPropInit and VbaModuleDetailsSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.VbaModuleDetails> Create_VbaModuleDetails(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BellaTro.Compare.API.Models.VbaModuleDetails>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BellaTro.Compare.API.Models.VbaModuleDetails> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BellaTro.Compare.API.Models.VbaModuleDetails>
                {
                    // ObjectCreator uses the parameterless constructor. Because no
                    // parameterized-constructor creator is set, deserialization fills
                    // VbaModuleDetails through its property setters.
                    ObjectCreator = static () => new global::BellaTro.Compare.API.Models.VbaModuleDetails(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => VbaModuleDetailsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = VbaModuleDetailsSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BellaTro.Compare.API.Models.VbaModuleDetails>(options, objectInfo);
                // Resets number handling on the generated path, as for the count types, so numeric
                // members are not read or written as quoted strings because of the options.
                jsonTypeInfo.NumberHandling = default;
            }

            // Stamped even when a custom converter supplied the type info, so every
            // VbaModuleDetails type info returned here names this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
