namespace Lantedor.Mobile.Core.Cache
{
    /// <summary>
    /// Which entries an <see cref="ICache"/> removes first when it is full.
    /// </summary>
    public enum InMemoryCacheItemPriority
    {
        Low,
        Normal,
        High,
        NeverRemove,
    }
}
