using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the behavior for a widget view model that supports navigation and actions with an optional managed item.
/// </summary>
public interface IWidgetViewModel : IDestructible
{
  /// <summary>
  /// Indicates if the selected action can be executed with the information in the widget view model
  /// Examples.
  /// Alarm widget view model will provide a Datum widget directly without the need of showing a view to choose datum. In that case, the ExecuteActionWidget
  /// will be enabled directly since we have a choice to make.
  /// On the other hand, if the user opens a Datum widget manually with no associated datum, we will check the CanExecuteActionWidget property, which will return false until a datum is selected.
  /// </summary>
  bool CanExecuteAction { get; }

  /// <summary>
  /// The associated object (Entity or Datum)
  /// </summary>
  object ManagedItem { get; }

  /// <summary>
  /// When set to true, the Layout provider (ContentPage) will show an action widget in the AppBar.
  /// This action widget can either close the opened popup or drawer, or execute a provided action.
  /// </summary>
  bool SupportCustomAction { get; }

  /// <summary>
  /// Gets or sets a value indicating whether the header icon is visible.
  /// </summary>
  bool IsHeaderIconVisible { get; set; }

  /// <summary>
  /// Indicate that the view model has actions for its element. Will show a button to tell the host to show a drawer with some possible actions
  /// Useful for instance in the card holder info where we have specific actions for each card holders
  /// </summary>
  bool AreActionsAvailable { get; }

  /// <summary>
  /// The operational context of the widget
  /// </summary>
  IWidgetViewContext Context { get; set; }

  /// <summary>
  /// The child widget view models.
  /// </summary>
  ObservableCollection<IWidgetViewModel> WidgetViewModels { get; }

  /// <summary>
  /// This is an action requested. The ViewModel won't manage closing but will notify the view that the close action is requested.
  /// It will be the View's role to handle closing in the right context
  /// </summary>
  event EventHandler<bool> CloseRequested;

  /// <summary>
  /// Requests that a set of item should be navigated to.
  /// </summary>
  /// <remarks>
  /// <para>
  /// When set to <c>null</c>, the view will navigate back to the currently open page. For example, if
  /// the map is displayed, it will remove itself from the navigation stack, allowing the user to be
  /// displayed on the map again.
  /// </para>
  /// </remarks>
  event EventHandler<IList<object>> NavigationRequested;

  /// <summary>
  /// Blanket method to allow widget to perform an action
  /// </summary>
  /// <returns>If we could execute the widget, true, otherwise false</returns>
  /// <example>
  /// Example for a widget returning false, reason found below :
  /// Statically, directionsWidgetViewModel have subwidgets navigation will be available only when Subwidgets are populated by using setManagedItem(item);
  /// If we can't find a navigation app or the dataset for the selection is empty, ExecuteAction will return false instantly
  /// If we fail to find a starting point, ExecuteAction will return Async with an explantion
  /// </example>
  bool ExecuteAction();

  /// <summary>
  /// This methods should be called before pushing the widget into the WidgetViewModels and before setting the parent context
  /// </summary>
  /// <param name="item">The instance of the managed item</param>
  /// <param name="entitiesPrivileges">The privileges of related entities</param>
  Task SetManagedItem(object item, IEntitiesPrivileges entitiesPrivileges);

  /// <summary>
  /// This methods should be called after settings the parent context
  /// </summary>
  /// <param name="parent">The instance of the managed item</param>
  Task PostSecondaryWidgetCreationAction(object parent);
}
