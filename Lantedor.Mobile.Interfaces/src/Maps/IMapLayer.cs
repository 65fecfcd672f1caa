namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Defines the properties and behavior for a map layer.
/// </summary>
public interface IMapLayer
{
  /// <summary>
  /// Gets the unique identifier for the map layer.
  /// </summary>
  Guid Id { get; }

  /// <summary>
  /// Gets the instance backing this custom layer.
  /// </summary>
  object Instance { get; }

  /// <summary>
  /// Gets or sets a value indicating whether the layer is visible.
  /// </summary>
  bool IsVisible { get; set; }

  /// <summary>
  /// Gets or sets the priority of the layer.
  /// </summary>
  int Priority { get; set; }

  /// <summary>
  /// Gets the title of the layer.
  /// </summary>
  string Title { get; }
}
