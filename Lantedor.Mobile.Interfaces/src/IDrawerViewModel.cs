using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces;

/// <summary>
/// Defines the behavior for a view model that manages a drawer.
/// </summary>
public interface IDrawerViewModel
{
  /// <summary>
  /// Occurs when the drawer is hidden.
  /// </summary>
  event EventHandler<DrawerHiddenEventArgs> DrawerHidden;

  /// <summary>
  /// A delegate to determine if the drawer can be closed.
  /// </summary>
  Func<Task<bool>> CanCloseDelegate { get; set; }

  /// <summary>
  /// Gets a value indicating whether the drawer is currently shown.
  /// </summary>
  /// <value><c>true</c> if the drawer is shown; otherwise, <c>false</c>.</value>
  bool IsShown { get; }

  /// <summary>
  /// Gets a value indicating whether the drawer should stay open when navigating back.
  /// </summary>
  /// <value><c>true</c> if the drawer stays open when navigating back; otherwise, <c>false</c>.</value>
  bool ShouldDrawerStayOpenWhenNavigatingBackTo { get; }

  /// <summary>
  /// Resets the requested state of the drawer.
  /// </summary>
  void ResetRequested();

  /// <summary>
  /// Sets the content of the drawer directly to the specified view.
  /// </summary>
  /// <param name="view">The Maui view to set as the drawer's content.</param>
  void SetContentDirectly(View view);

  /// <summary>
  /// Sets the drawer with the specified items asynchronously.
  /// </summary>
  /// <param name="items">The list of items to set in the drawer.</param>
  /// <param name="pageContext">An optional unique identifier for the page context.</param>
  /// <param name="isNavigating">A value indicating whether in the process of navigating.</param>
  /// <returns>True when the request has been handled; false otherwise.</returns>
  Task<bool> SetRequestedAsync(IList<object> items, Guid? pageContext = null, bool isNavigating = false);

  /// <summary>
  /// Executed when the hardware back button is pressed on Android devices.
  /// </summary>
  /// <returns>True if the back button press is handled and no further actions are required; false otherwise.</returns>
  bool OnAndroidBackButtonPressed();
}
