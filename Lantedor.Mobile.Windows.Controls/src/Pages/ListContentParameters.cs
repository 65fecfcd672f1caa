using Lantedor.Mobile.Core.Navigation;
using Microsoft.Maui.Controls;
using System.Collections;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
  /// <summary>
  /// Parameters to configure the <see cref="ListContentPageViewModel"/>.
  /// </summary>
  public sealed class ListContentParameters : NavigationParameters
  {
    /// <summary>
    /// Gets the items.
    /// This is an observable list. If it changes, the content of the list will update automatically.
    /// </summary>
    public ICollection Items { get; }

    /// <summary>
    /// Gets the title for the page.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Gets the toolbar items that will be shown on the page.
    /// It is highly recommended that this not be an observable list, as the updates will not reflect in real-time.
    /// </summary>
    public IList<ToolbarItem>? ToolbarItems { get; init; }

    /// <summary>
    /// Gets the item template to use when rendering each item in the list.
    /// If this is not set, the default item template will be used.
    /// </summary>
    public DataTemplate? ItemTemplate { get; init; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="items">Items to display.</param>
    /// <param name="title">Title for the page.</param>
    public ListContentParameters(ICollection items, string title)
    {
      // Items and title are required and fixed after construction, while toolbar items and
      // template are optional init-only values. Neither argument is checked, so a null is passed
      // on as given to the view model.
      Items = items;
      Title = title;
    }
  }
}
