using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// The items a widget is built for, with the cache to read their entities from.
/// </summary>
public sealed class WidgetViewContext : IWidgetViewContext
{
    /// <summary>
    /// A context for a single item.
    /// </summary>
    public WidgetViewContext(object item, IEntityCacheTask entityCache, Guid? pageContext)
        : this(new List<object> { item }, entityCache, pageContext)
    {
    }

    /// <summary>
    /// A context for several items; the list is copied.
    /// </summary>
    public WidgetViewContext(IList<object> items, IEntityCacheTask entityCache, Guid? pageContext)
    {
        ManagedItems = items == null ? new List<object>() : new List<object>(items);
        EntityCache = entityCache;
        PageContext = pageContext;
    }

    /// <inheritdoc />
    public bool IsSubwidget { get; init; }

    /// <inheritdoc />
    public IList<object> ManagedItems { get; }

    /// <inheritdoc />
    public Guid? PageContext { get; }

    /// <inheritdoc />
    public IEntityCacheTask EntityCache { get; }

    /// <inheritdoc />
    public UserTaskPurpose? TaskPurpose { get; init; }
}
