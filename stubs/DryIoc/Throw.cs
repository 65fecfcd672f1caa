// Stands in for the DryIoc package (not served here): its argument checks.
namespace DryIoc;

/// <summary>Argument checks that throw a <see cref="ContainerException"/>.</summary>
public static class Throw
{
    /// <summary>Gives <paramref name="arg"/> back, or throws when it is null.</summary>
    public static T ThrowIfNull<T>(this T arg) where T : class
        => arg ?? throw new ContainerException($"Argument of type {typeof(T)} is null.");
}
