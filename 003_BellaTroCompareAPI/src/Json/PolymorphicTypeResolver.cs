/*
 * Extends the default System.Text.Json contract resolver so ExcelChange and ExcelDifference
 * serialize polymorphically, with every non-abstract type in their assembly that can be assigned
 * to them registered as a derived type. When either base is resolved, its properties that carry a
 * ShouldSerialize predicate are stored. Each later resolution of a subclass copies those
 * predicates onto its properties of the same name. The order of resolution matters: a subclass
 * resolved before its base gets no copied predicates.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using BellaTro.Compare.Model.Changes;
using BellaTro.Compare.Model.Differences;

namespace BellaTro.Compare.API.Json;

public class PolymorphicTypeResolver : DefaultJsonTypeInfoResolver
{
    /// <summary>
    /// Base type mapped to its properties that have a ShouldSerialize predicate; GetTypeInfo reads
    /// and writes it only under a lock.
    /// </summary>
    private readonly Dictionary<Type, List<JsonPropertyInfo>> _ignoreProperties = new();

    [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("AssemblyLoadTrimming", "IL2026:RequiresUnreferencedCode", Justification = "Everything referenced in the loaded assembly is manually preserved, so it's safe")]
    public override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
    {
        var jsonTypeInfo = base.GetTypeInfo(type, options);

        if (type == typeof(ExcelChange) || type == typeof(ExcelDifference))
        {
            var polymorphismOptions = new JsonPolymorphismOptions();
            // IsAssignableTo is also true for the base itself, so a concrete base would be
            // registered as one of its own derived types.
            foreach (var subType in Assembly.GetAssembly(type)!.GetTypes().Where(x => x.IsAssignableTo(type) && !x.IsAbstract))
            {
                polymorphismOptions.DerivedTypes.Add(new JsonDerivedType(subType));
            }

            jsonTypeInfo.PolymorphismOptions = polymorphismOptions;

            var ignoreProperties = jsonTypeInfo.Properties.Where(x => x.ShouldSerialize != null).ToList();
            // A second resolution of the same base type replaces the earlier entry.
            lock (_ignoreProperties)
            {
                _ignoreProperties[type] = ignoreProperties;
            }
        }

        List<List<JsonPropertyInfo>> matchingBaseProperties;
        lock (_ignoreProperties)
        {
            // IsSubclassOf is false for the type itself, so a base never copies predicates onto
            // its own properties.
            matchingBaseProperties = _ignoreProperties.Where(x => type.IsSubclassOf(x.Key)).Select(x => x.Value).ToList();
        }
        foreach (var baseProperties in matchingBaseProperties)
        {
            foreach (var baseProperty in baseProperties)
            {
                // Single throws if the subclass has no property with that name, or more than one.
                var property = jsonTypeInfo.Properties.Single(x => x.Name == baseProperty.Name);
                property.ShouldSerialize = baseProperty.ShouldSerialize;
            }
        }
        return jsonTypeInfo;
    }
}
