namespace Lantedor.Workspace.Data;

/// <summary>
/// Reads the values of the public static properties and fields of a type (the definitions of
/// the settings, for example).
/// </summary>
public interface IStaticPropertiesValueProvider
{
    /// <summary>
    /// Gets the values of type <typeparamref name="T"/> of the public static properties and fields
    /// of <paramref name="type"/>.
    /// </summary>
    IEnumerable<T> GetAll<T>(Type type);
}
