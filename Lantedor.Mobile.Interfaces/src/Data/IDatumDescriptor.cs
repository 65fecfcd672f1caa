using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Display metadata shared by every datum of one type.
/// </summary>
public interface IDatumDescriptor
{
  /// <summary>
  /// The primary color to be used for the icons displayed for that datum. This color represents the foreground color of the icon
  /// </summary>
  string BackgroundColor { get; }

  /// <summary>
  /// Description of the datum.
  /// </summary>
  string Description { get; }

  /// <summary>
  /// Field list
  /// </summary>
  IReadOnlyList<KeyValuePair<string, string>> FieldList { get; }

  /// <summary>
  /// The secondary color to be used for the icons that will be displayed for this datum. This color represents the background or border color of the icon.
  /// </summary>
  string ForegroundColor { get; }

  /// <summary>
  /// Group name under which datums of this type are listed together.
  /// </summary>
  string Group { get; }

  /// <summary>
  /// Base64-encoded SVG icon (raw), PNG image file that will absolutely provide the host with all end-users device resolutions; or a string representation of a resource dictionary reference. This icon should have a size of 75x75px.
  /// </summary>
  string Icon { get; }

  /// <summary>
  /// Indicates if formatted datum can be displayed in the UI, datum is visible if not a ping datum
  /// </summary>
  bool IsVisible { get; }

  /// <summary>
  /// Title shown for datums of this type.
  /// </summary>
  string Title { get; }

  /// <summary>
  /// Descriptor version. It changes when display metadata changes.
  /// </summary>
  int Version { get; }

  /// <summary>
  /// Optional. Nullable.
  /// Defines the map/client rendering properties
  /// </summary>
  string MapShape { get; }

  /// <summary>
  ///  Optional. List of key/value pairs that can be used by a datum that actually needs stuff like colors, shapes, etc. Channel, Holder -> View Model Factory use them to customise a generic datum widget
  ///  </summary>
  string ResourceDictionary { get; }

  /// <summary>
  /// Base64-encoded SVG icon (raw), PNG image file that will absolutely provide the host with all end-users device resolutions; or a string representation of a resource dictionary reference.
  /// This icon is rendered in the UI Tools icons
  /// </summary>
  string FallbackIcon { get; }

  /// <summary>
  /// Indicates whether the datum should be grouped with other datums
  /// </summary>
  bool IsMapClusterable { get; }

  /// <summary>
  /// Indicates whether the datum event should be rendered as a tooltip on a map
  /// </summary>
  bool ShowMapEventTooltip { get; }
}
