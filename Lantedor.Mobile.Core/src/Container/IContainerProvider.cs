namespace Lantedor.Mobile.Core.Container;

/// <summary>
/// Resolves the services registered in the application's container.
/// </summary>
public interface IContainerProvider
{
    /// <summary>
    /// Resolves <paramref name="type"/>; throws when it cannot be resolved.
    /// </summary>
    object Resolve(Type type);

    /// <summary>
    /// Resolves <paramref name="type"/> registered under <paramref name="serviceKey"/> (the default
    /// registration when null), passing <paramref name="args"/> to the constructor parameters of
    /// their types.
    /// </summary>
    object Resolve(Type type, object[] args, object serviceKey);

    /// <summary>
    /// Resolves every registration of <paramref name="type"/>, aggregated ones included, in
    /// registration order.
    /// </summary>
    IEnumerable<object> ResolveMany(Type type);
}
