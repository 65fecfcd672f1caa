using System;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Navigation;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
  /// <summary>
  /// navigation parameters for Media Item edition.
  /// </summary>
  public sealed class MediaItemEditPageParameters : TaskCompletionNavigationParameters<(bool, bool)>
  {
    /// <summary>
    /// Gets or sets the MediaItem.
    /// </summary>
    public MediaItem MediaItem { get; set; }

    /// <summary>
    /// Gets or sets the function that will be used to check if the name is unique.
    /// </summary>
    public Func<MediaItem, string, bool> IsMediaItemNameUnique { get; set; } = null;

    /// <summary>
    /// Gets or sets a value indicating whether the media item is being added.
    /// </summary>
    public bool IsMediaItemBeingAdded { get; set; } = false;
  }
}
