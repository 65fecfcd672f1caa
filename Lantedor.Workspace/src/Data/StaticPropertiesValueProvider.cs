/*
 * Gathers the values of a type's public static properties and fields whose type can be assigned to
 * T, reading them by reflection.
 */
using System.Reflection;

namespace Lantedor.Workspace.Data;

/// <summary>
/// Reads static values by reflection.
/// </summary>
public sealed class StaticPropertiesValueProvider : IStaticPropertiesValueProvider
{
    /// <inheritdoc />
    public IEnumerable<T> GetAll<T>(Type type)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        // Indexed properties are skipped, since GetValue without index arguments would fail on
        // them.
        var properties = type.GetProperties(flags)
            .Where(p => typeof(T).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
            .Select(p => p.GetValue(null));
        var fields = type.GetFields(flags)
            .Where(f => typeof(T).IsAssignableFrom(f.FieldType))
            .Select(f => f.GetValue(null));

        // Property values come before field values; OfType drops nulls.
        return properties.Concat(fields).OfType<T>().ToList();
    }
}
