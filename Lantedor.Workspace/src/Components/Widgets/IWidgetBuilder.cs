using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Builds the drawer context and the widget view models for the items it supports.
/// </summary>
public interface IWidgetBuilder : IComponent
{
    /// <summary>
    /// Gets the entity fields, by entity type, the widgets read, so the cache fetches them.
    /// </summary>
    Dictionary<string, FieldList> EntityCacheFields { get; }

    /// <summary>
    /// Creates the drawer context for the items of <paramref name="context"/>.
    /// </summary>
    Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null);

    /// <summary>
    /// Creates the widget view model for the items of <paramref name="context"/>.
    /// </summary>
    IWidgetViewModel CreateViewModel(IWidgetViewContext context);

    /// <summary>
    /// Gets the item types the builder handles.
    /// </summary>
    Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context);

    /// <summary>
    /// Tells whether the builder handles the items of <paramref name="context"/>.
    /// </summary>
    Task<bool> IsSupported(IWidgetViewContext context);
}
