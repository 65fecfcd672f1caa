using System.Collections.ObjectModel;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Holds the items shown in a drawer and builds the widgets that present them.
/// </summary>
public interface IDrawerContext
{
    /// <summary>
    /// Gets whether the drawer stays open when the user navigates back to its page.
    /// </summary>
    bool StayOpenOnBack { get; }

    /// <summary>
    /// Gets the items the drawer was opened for.
    /// </summary>
    IList<object> Entities { get; }

    /// <summary>
    /// Gets the widgets built so far.
    /// </summary>
    ObservableCollection<IWidgetViewModel> WidgetViewModels { get; }

    /// <summary>
    /// Builds the main widgets for <see cref="Entities"/>; false when there is nothing to show.
    /// </summary>
    Task<bool> BuildMainWidget(bool canNavigateBack);

    /// <summary>
    /// Builds the secondary widgets under the first main widget.
    /// </summary>
    Task BuildSecondaryWidgets();

    /// <summary>
    /// Clears the widgets.
    /// </summary>
    void Reset();

    /// <summary>
    /// Sets the items the drawer shows.
    /// </summary>
    void SetEntities(IList<object> items);

    /// <summary>
    /// Gets the items the main widgets are built for.
    /// </summary>
    Task<IList<object>> GetMainEntitiesAsync(IList<object> entities);

    /// <summary>
    /// Gets the privileges the main widgets need.
    /// </summary>
    IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items);

    /// <summary>
    /// Gets the items the secondary widgets are built for.
    /// </summary>
    Task<IList<object>> GetSecondaryEntitiesAsync(IList<object> items);

    /// <summary>
    /// Gets the privileges the secondary widgets need.
    /// </summary>
    IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> secondaryEntities);
}
