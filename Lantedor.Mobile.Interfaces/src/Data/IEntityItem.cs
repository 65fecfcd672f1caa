using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the properties and behavior for an entity item
/// </summary>
public interface IEntityItem : IListBaseItem
{
  /// <summary>
  /// Gets the description of the entity item.
  /// </summary>
  string Description { get; }

  /// <summary>
  /// Gets or sets a value indicating whether the entity item is marked as a favorite.
  /// </summary>
  bool IsFavorite { get; set; }

  /// <summary>
  /// Gets a value indicating whether the entity item can be marked as a favorite.
  /// </summary>
  bool CanFavorite { get; }

  /// <summary>
  /// Gets a value indicating whether the entity item supports actions.
  /// </summary>
  bool SupportsActions { get; }

  /// <summary>
  /// Gets a value indicating whether the entity item supports cameras.
  /// </summary>
  bool SupportsCameras { get; }

  /// <summary>
  /// Gets or sets the entity item.
  /// </summary>
  IEntity Entity { get; set; }

  /// <summary>
  /// Gets or sets the thumbnail image source for the entity item.
  /// </summary>
  ImageSource ThumbnailImageSource { get; set; }

  /// <summary>
  /// Gets the running state of the entity item.
  /// </summary>
  RunningState RunningState { get; }

  /// <summary>
  /// Gets the display name of the entity item.
  /// </summary>
  string DisplayName { get; }

  /// <summary>
  /// Gets the glyph (icon) for the entity item.
  /// </summary>
  string Glyph { get; }
}
