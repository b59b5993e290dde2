#pragma warning disable

namespace BellaTro.Compare.API.Json
{
    using global::BellaTro.Compare.API;
    using global::BellaTro.Compare.API.Models;
    using global::BellaTro.Compare.Engine;
    using global::BellaTro.Compare.Model;
    using global::BellaTro.Compare.Model.Changes;
    using global::BellaTro.Compare.Model.Differences;
    using System;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class SourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the System.Text.Json metadata for every property of CompareResponse without
        /// reflection. The array index of each entry sets the order in which the properties are
        /// written, so moving an entry reorders the JSON fields that clients receive.
        /// </summary>
        private static JsonPropertyInfo[] CompareResponsePropInit(JsonSerializerOptions options)
        {
            // The size must equal the number of entries filled below. Adding a property to
            // CompareResponse without raising this size throws IndexOutOfRangeException, and
            // raising it without filling the new slot leaves a null entry in the metadata.
            var properties = new JsonPropertyInfo[20];

            // Each entry pairs a strongly typed getter and setter with the property name, so
            // serialization never looks the member up at run time. Renaming the property on
            // CompareResponse breaks these lambdas at compile time rather than failing quietly.
            var info0 = new JsonPropertyInfoValues<global::System.Guid>
            {
                // These flags have to match how the member is really declared. A property declared
                // virtual or non-public would need different values here.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Guid,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Guid = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Guid",
                JsonPropertyName = null
            };

            // CreatePropertyInfo ties the entry to these options, so naming policy, null handling
            // and the other option settings apply when the field is written.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Converter stays null, so the converter for ComparisonMode comes from the options.
            // Whether it is written as a number or a name depends on those options.
            var info1 = new JsonPropertyInfoValues<global::BellaTro.Compare.Model.ComparisonMode>
            {
                // PropertyName is the CLR name, and JsonPropertyName is null because the member
                // has no JsonPropertyName attribute. The field name on the wire comes from
                // PropertyName after any naming policy in the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).ComparisonMode,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).ComparisonMode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ComparisonMode",
                JsonPropertyName = null
            };

            // ComparisonMode goes second, straight after Guid.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Changes and Differences hold the item lists, and ChangeStatistics,
            // DifferenceStatistics, TotalChanges and TotalDifferences summarise them. Only the
            // assignments in CompareResponse keep the totals equal to the list counts, because
            // this metadata only copies the values.
            var info2 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.Model.Changes.ExcelChange>>
            {
                // IgnoreCondition is null, so a null list is governed by the default ignore
                // condition in the options. With no such setting it is written as null, not as an
                // empty array.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Changes,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Changes = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Changes",
                JsonPropertyName = null
            };

            // Changes goes third, before Differences.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // The element type is ExcelDifference. Subtypes of ExcelDifference get extra fields
            // only through polymorphism metadata that the element type's own contract provides.
            var info3 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.Model.Differences.ExcelDifference>>
            {
                // NumberHandling is null, so number reading and writing follows the options.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Differences,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Differences = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Differences",
                JsonPropertyName = null
            };

            // Differences goes fourth.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Collections uses its own generated contract for DifferenceCollections. This entry
            // only points to that contract.
            var info4 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.DifferenceCollections>
            {
                // HasJsonInclude is false because the property is already public. JsonInclude
                // matters only for non-public members.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Collections,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Collections = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Collections",
                JsonPropertyName = null
            };

            // Collections goes fifth.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // DifferenceStatistics and ChangeStatistics share the Statistics type, so both use one
            // contract. A change to Statistics changes both fields.
            var info5 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.Statistics>
            {
                // IsExtensionData is false, so this property is written as a normal nested object
                // and unknown JSON fields are not collected into it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).DifferenceStatistics,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).DifferenceStatistics = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DifferenceStatistics",
                JsonPropertyName = null
            };

            // DifferenceStatistics goes sixth, before ChangeStatistics.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // This is the second Statistics entry. Only the getter and the name differ from the
            // entry above.
            var info6 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.Statistics>
            {
                // Setter is filled so the response can also be read back from JSON into a
                // CompareResponse.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).ChangeStatistics,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).ChangeStatistics = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChangeStatistics",
                JsonPropertyName = null
            };

            // ChangeStatistics goes seventh.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // TotalChanges and TotalDifferences are ints. A missing value is written as 0, never
            // null, and reading a JSON number above int.MaxValue fails.
            var info7 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).TotalChanges,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).TotalChanges = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TotalChanges",
                JsonPropertyName = null
            };

            // TotalChanges goes eighth.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // TotalDifferences sits right after TotalChanges so the two totals appear side by
            // side.
            var info8 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).TotalDifferences,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).TotalDifferences = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TotalDifferences",
                JsonPropertyName = null
            };

            // TotalDifferences goes ninth.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Workbook1 and Workbook2 describe the two compared workbooks. The suffix is the only
            // thing that separates the two sides in the JSON, so the 1 and 2 pairs must stay
            // matched.
            var info9 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.WorkbookDetails>
            {
                // The cast to CompareResponse in the lambdas assumes the declaring type. Using
                // this entry with any other object throws InvalidCastException.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Workbook1,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Workbook1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Workbook1",
                JsonPropertyName = null
            };

            // Workbook1 goes tenth.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // This entry matches Workbook1 except for the member it reads.
            var info10 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.WorkbookDetails>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Workbook2,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Workbook2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Workbook2",
                JsonPropertyName = null
            };

            // Workbook2 goes eleventh.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            // Worksheets1 and Worksheets2 follow the same 1 and 2 pairing as the workbooks.
            var info11 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.WorksheetDetails>>
            {
                // Each list keeps the order the engine gave it. This metadata does not sort it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Worksheets1,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Worksheets1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Worksheets1",
                JsonPropertyName = null
            };

            // Worksheets1 goes twelfth.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // This entry matches Worksheets1 except for the member it reads.
            var info12 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.WorksheetDetails>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Worksheets2,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Worksheets2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Worksheets2",
                JsonPropertyName = null
            };

            // Worksheets2 goes thirteenth.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // WorkbookStructure follows the workbook and worksheet pairs and comes before the
            // query section.
            var info13 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.WorkbookStructure>
            {
                // Getter and Setter are static lambdas, so they capture no state and are allocated
                // once.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).WorkbookStructure,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).WorkbookStructure = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "WorkbookStructure",
                JsonPropertyName = null
            };

            // WorkbookStructure goes fourteenth.
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);

            // Queries1 and Queries2 begin the query section, which has the same shape as the
            // worksheet section: two lists, then a structure.
            var info14 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.QueryDetails>>
            {
                // A null list here follows the same options rule as the other lists.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Queries1,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Queries1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Queries1",
                JsonPropertyName = null
            };

            // Queries1 goes fifteenth.
            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);

            // This entry matches Queries1 except for the member it reads.
            var info15 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.QueryDetails>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Queries2,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).Queries2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Queries2",
                JsonPropertyName = null
            };

            // Queries2 goes sixteenth.
            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15);

            // QueryStructure closes the query section.
            var info16 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.QueryStructure>
            {
                // Converter stays null, so QueryStructure uses its generated contract.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).QueryStructure,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).QueryStructure = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "QueryStructure",
                JsonPropertyName = null
            };

            // QueryStructure goes seventeenth.
            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16);

            // VbaModules1 and VbaModules2 begin the macro module section, which has the same
            // pairs-then-structure layout.
            var info17 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.VbaModuleDetails>>
            {
                // The VbaModuleDetails contract decides which module fields are written.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModules1,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModules1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VbaModules1",
                JsonPropertyName = null
            };

            // VbaModules1 goes eighteenth.
            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17);

            // This entry matches VbaModules1 except for the member it reads.
            var info18 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<global::BellaTro.Compare.API.Models.VbaModuleDetails>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModules2,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModules2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VbaModules2",
                JsonPropertyName = null
            };

            // VbaModules2 goes nineteenth.
            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18);

            // VbaModuleStructure is the last entry and takes index 19, which is why the array
            // holds 20 entries.
            var info19 = new JsonPropertyInfoValues<global::BellaTro.Compare.API.Models.VbaModuleStructure>
            {
                // IsVirtual is false, so the getter reads the property on CompareResponse
                // directly.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BellaTro.Compare.API.Models.CompareResponse),
                Converter = null,
                Getter = static obj => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModuleStructure,
                Setter = static (obj, value) => ((global::BellaTro.Compare.API.Models.CompareResponse)obj).VbaModuleStructure = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VbaModuleStructure",
                JsonPropertyName = null
            };

            // The last index written must be the array length minus one, so no slot is left null.
            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19);
            // The array is returned in index order, and the serializer writes the fields in that
            // order.
            return properties;
        }
    }
}
#pragma warning restore
